/*
 * Zeroes serial numbers on W2 and W2C documents that match range queries built from the supplied
 * W2 and W2C serial ranges. Each form is patched by a separate UpdateByIndex operation, W2Index
 * first and then W2CIndex. WaitForNonStaleIndexesSaga runs before the first patch and between the
 * two.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using System.Collections.Generic;

    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
    using RalmeVia.Module.PRPay22.Models.Company;

    using Raven.Abstractions.Data;
    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class W2ClearSerialNumbersOutsideOfRangeSaga : ISaga
    {
        public string CompanyId { get; set; }

        public List<SerialNumberModel> W2SerialNumbers { get; set; }

        public List<SerialNumberModel> W2CSerialNumbers { get; set; }
    }

    public class W2ClearSerialNumbersOutsideOfRangeSagaHandler : SagaHandler<W2ClearSerialNumbersOutsideOfRangeSaga>
    {
        private readonly IDocumentSession _session;

        public W2ClearSerialNumbersOutsideOfRangeSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2ClearSerialNumbersOutsideOfRangeSaga saga)
        {
            // Waiting first lets the W2Index query run against an index that reflects the latest
            // serial numbers.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            var query = QueryHelper.GetSerialNumberRangeLuceneQuery(saga.CompanyId, saga.W2SerialNumbers);
            // This Set patch writes 0 to every matched document whatever its
            // EFileConfirmationNumber holds, unlike the scripted deassign handlers. It passes
            // allowStale as false and blocks until the operation finishes.
            _session
                .Advanced
                .DocumentStore
                .DatabaseCommands
                .UpdateByIndex(
                "W2Index",
                new IndexQuery { Query = query.ToString() },
                new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "SerialNumber", Value = 0 } },
                false).WaitForCompletion();

            // Placed between the two patches, so the W2C update starts only after this wait
            // returns.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // The query variable is rebuilt from the W2C ranges. No text from the W2 query carries
            // over.
            query = QueryHelper.GetSerialNumberRangeLuceneQuery(saga.CompanyId, saga.W2CSerialNumbers);
            _session
                .Advanced
                .DocumentStore
                .DatabaseCommands
                .UpdateByIndex(
                "W2CIndex",
                new IndexQuery { Query = query.ToString() },
                new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "SerialNumber", Value = 0 } },
                false).WaitForCompletion();
        }
    }
}
