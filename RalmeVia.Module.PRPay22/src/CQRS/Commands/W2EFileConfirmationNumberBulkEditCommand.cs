/*
 * Replaces one e-file confirmation number with another on every W-2 or W-2c form of a company that
 * carries it. The handler builds a query on company id and the current number, then waits for
 * indexes to stop being stale. It then runs a server-side Set patch over the matching index
 * entries and blocks until the patch finishes. Unknown Form values return with no change.
 */
using simplyCQRS;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Abstractions.Util;
using Raven.Client;
using simplyCQRS.Command;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class W2EFileConfirmationNumberBulkEditCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public string CorrectEFileConfirmationNumber { get; set; }
        public string Form { get; set; }

        public W2EFileConfirmationNumberBulkEditCommand()
        {
        }

    }

    public class W2EFileConfirmationNumberBulkEditCommandHandler : CommandHandler<W2EFileConfirmationNumberBulkEditCommand>
    {
        readonly IDocumentSession _session;

        public W2EFileConfirmationNumberBulkEditCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2EFileConfirmationNumberBulkEditCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            // The current number goes through RavenQuery.Escape, so characters that mean something
            // in the query syntax are matched literally. The company id is inserted as converted.
            string query = string.Format("CompanyId: {0} AND EFileConfirmationNumber: {1}", companyId, RavenQuery.Escape(command.EFileConfirmationNumber));
            switch (command.Form)
            {
                case "W-2PR":
                    // UpdateByIndex only reaches documents the index already reflects. Waiting out
                    // stale indexes first keeps recently saved forms from being missed.
                    Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
                    // The index is named here by a literal. The mass assign and mass deassign
                    // handlers derive the same name from the index type instead.
                    _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2Index",
                        new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                        new[] {
                        new PatchRequest { Type = PatchCommandType.Set, Name = "EFileConfirmationNumber", Value = command.CorrectEFileConfirmationNumber }
                        }).WaitForCompletion();
                    break;
                case "W-2cPR":
                    Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
                    _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2CIndex",
                        new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                        new[] {
                        new PatchRequest { Type = PatchCommandType.Set, Name = "EFileConfirmationNumber", Value = command.CorrectEFileConfirmationNumber }
                        }).WaitForCompletion();
                    break;
                default:
                    return;
            }
        }
    }
}
