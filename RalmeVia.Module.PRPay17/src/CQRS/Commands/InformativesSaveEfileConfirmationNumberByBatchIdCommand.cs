/*
 * Sets one e-file confirmation number on the informative returns of one batch that have none yet.
 * Handle first runs WaitForNonStaleIndexesSaga. It then builds a query on the informative returns
 * index by company, informative type, document type, batch id, an empty confirmation number and a
 * nonzero serial number. Every match is patched with UpdateByIndex, and the call blocks until the
 * patch completes.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives.Mass;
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
    public class InformativesSaveEfileConfirmationNumberByBatchIdCommand : ICommand
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public DocumentType FileType { get; set; }
        public string BatchId { get; set; }
        public string EFileConfirmationId { get; set; }
    }

    public class InformativesSaveEfileConfirmationNumberByBatchIdCommandHandler
        : CommandHandler<InformativesSaveEfileConfirmationNumberByBatchIdCommand>
    {
        private readonly IDocumentSession _session;

        public InformativesSaveEfileConfirmationNumberByBatchIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(InformativesSaveEfileConfirmationNumberByBatchIdCommand command)
        {
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // CompanyId is escaped but not turned into a full key with GetStringId, so the caller
            // must send it in the form the index holds.
            var query = $"CompanyId:{RavenQuery.Escape(command.CompanyId)} AND InformativeType:{command.InformativeType} " +
                        $"AND DocumentType:{command.FileType} AND BatchId:{RavenQuery.Escape(command.BatchId)} " +
                        $"AND EFileConfirmationNumber:[[EMPTY_STRING]] AND NOT SerialNumber: 0";

            var indexName = "Informatives_InformativeReturnsIndex".Replace("_", "/");

            _session.Advanced.DocumentStore
                    .DatabaseCommands
                    .UpdateByIndex(indexName,
                        new IndexQuery { Query = query, DefaultOperator = QueryOperator.And },
                        new PatchRequest[]
                        {
                                new PatchRequest
                                {
                                    // Only EFileConfirmationNumber is set, and it receives the
                                    // command's EFileConfirmationId value.
                                    Type = PatchCommandType.Set,
                                    Name = "EFileConfirmationNumber",
                                    Value = command.EFileConfirmationId
                                }
                        }).WaitForCompletion();
        }
    }
}
