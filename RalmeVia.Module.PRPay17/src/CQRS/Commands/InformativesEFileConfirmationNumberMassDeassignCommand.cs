/*
 * Clears the e-file confirmation number, as a set-based patch on the server, from a company's
 * informative returns that carry a given number. The query matches the company key, the escaped
 * number, the Amended flag and the informative type. After WaitForNonStaleIndexesSaga runs,
 * UpdateByIndex sets EFileConfirmationNumber to an empty string on every match and blocks until it
 * is done.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes.Informatives;
using Raven.Abstractions.Data;
using Raven.Abstractions.Util;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class InformativesEFileConfirmationNumberMassDeassignCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativesEFileConfirmationNumberMassDessignCommandHandler
        : CommandHandler<InformativesEFileConfirmationNumberMassDeassignCommand>
    {
        private readonly IDocumentSession _session;

        public InformativesEFileConfirmationNumberMassDessignCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(InformativesEFileConfirmationNumberMassDeassignCommand command)
        {
            var companyKey = _session.GetStringId<Company>(command.CompanyId);
            var indexName = "Informatives_InformativeReturnsIndex".Replace("_", "/");

            // No SerialNumber filter applies here, unlike in the mass assign query. Returns with
            // serial number 0 that hold this number are cleared too.
            var query = $"CompanyId:{RavenQuery.Escape(companyKey)} AND EFileConfirmationNumber:{RavenQuery.Escape(command.EFileConfirmationNumber)} " +
                        $"AND Amended:{command.Amended} " +
                        $"AND InformativeType:{command.InformativeType}";

            // The wait comes before the patch, so documents given this number shortly before are
            // in the index when it is queried.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            _session.Advanced.DocumentStore
                .DatabaseCommands
                .UpdateByIndex(indexName,
                               new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                               new PatchRequest[]
                               {
                                   new PatchRequest
                                   {
                                       // The empty string written here is what the
                                       // [[EMPTY_STRING]] term in the mass assign and batch
                                       // queries matches. Cleared returns can therefore receive a
                                       // new number again.
                                       Type = PatchCommandType.Set,
                                       Name = "EFileConfirmationNumber",
                                       Value = ""
                                   }
                               }).WaitForCompletion();
        }
    }
}
