/*
 * Stamps one e-file confirmation number on every W-2 or W-2c form of a company that has none yet,
 * and marks those forms submitted. The handler first waits for non-stale indexes. It then runs a
 * server-side patch over the index entries that match its query, and blocks until the patch
 * completes. Unknown Form values return with no change.
 */
using simplyCQRS;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands 
{
    public class W2EFileConfirmationNumberMassAssignCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public string Form { get; set; }
    }

    public class W2EFileConfirmationNumberMassAssignCommandHandler : CommandHandler<W2EFileConfirmationNumberMassAssignCommand>
    {
        readonly IDocumentSession _session;

        public W2EFileConfirmationNumberMassAssignCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2EFileConfirmationNumberMassAssignCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            // The query selects the company's forms whose confirmation number is empty, using
            // Raven's empty-string token, and excludes forms with SerialNumber 0. The And default
            // operator joins any terms that have no explicit operator.
            string query = string.Format("CompanyId: {0} AND EFileConfirmationNumber:[[EMPTY_STRING]] AND NOT SerialNumber: 0 ", companyId);
            switch (command.Form)
            {
                case "W-2PR":
                    // Stale indexes are waited out so that forms saved just before this call are
                    // included in the patch.
                    Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
                    // The index name comes from the type name with underscores replaced by
                    // slashes. W2Index has no underscore, so it stays "W2Index", the same name the
                    // bulk edit handler uses as a literal.
                    _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(typeof(W2Index).Name.Replace("_", "/"),
                        new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                        new[] {
                        new PatchRequest { Type = PatchCommandType.Set, Name = "EFileConfirmationNumber", Value = command.EFileConfirmationNumber },
                        new PatchRequest { Type = PatchCommandType.Set, Name = "Submitted", Value = true }
                        }).WaitForCompletion();
                    break;
                case "W-2cPR":
                    Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
                    _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(typeof(W2CIndex).Name.Replace("_", "/"),
                        new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                        new[] {
                        new PatchRequest { Type = PatchCommandType.Set, Name = "EFileConfirmationNumber", Value = command.EFileConfirmationNumber },
                        new PatchRequest { Type = PatchCommandType.Set, Name = "Submitted", Value = true }
                        }).WaitForCompletion();
                    // WaitForCompletion keeps Handle from returning while the server-side patch is
                    // still running.
                    break;
                default:
                    return;
            }
        }
    }
}
