/*
 * Replaces one e-file confirmation number with another on all of a company's informative returns
 * of one form, as a set-based patch on the server. Handle builds a query on the informative
 * returns index that matches the company, the current number and the form. It waits for the
 * indexes to catch up through WaitForNonStaleIndexesSaga, then runs UpdateByIndex with a single
 * Set patch and blocks until that finishes.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives.Mass;
using RalmeVia.Module.PRPay17.Data.Indexes.Informatives;
using Raven.Abstractions.Data;
using Raven.Abstractions.Util;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class InformativesEFileConfirmationNumberBulkEditCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public string CorrectEFileConfirmationNumber { get; set; }
        public Data.Enums.InformativeType Form { get; set; }
    }

    public class InformativesEFileConfirmationNumberBulkEditCommandHandler
        : CommandHandler<InformativesEFileConfirmationNumberBulkEditCommand>
    {
        private readonly IDocumentSession _session;

        public InformativesEFileConfirmationNumberBulkEditCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(InformativesEFileConfirmationNumberBulkEditCommand command)
        {
            var companyKey = _session.GetStringId<Company>(command.CompanyId);
            // Index names use slashes, so the underscore form becomes
            // "Informatives/InformativeReturnsIndex".
            var indexName = "Informatives_InformativeReturnsIndex".Replace("_", "/");

            // The company key and the number go through RavenQuery.Escape. Form is an enum written
            // by its name, so it needs no escaping.
            var query = $"CompanyId:{RavenQuery.Escape(companyKey)} AND EFileConfirmationNumber:{RavenQuery.Escape(command.EFileConfirmationNumber)} AND InformativeType:{command.Form}";

            // UpdateByIndex touches only what the index already holds. Waiting first keeps
            // documents written just before this command from being missed.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            _session.Advanced.DocumentStore
                .DatabaseCommands
                .UpdateByIndex(indexName,
                               new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                               new PatchRequest[]
                               {
                                   new PatchRequest
                                   {
                                       Type = PatchCommandType.Set,
                                       Name = "EFileConfirmationNumber",
                                       Value = command.CorrectEFileConfirmationNumber
                                   }
                               }).WaitForCompletion();
        }
    }
}
