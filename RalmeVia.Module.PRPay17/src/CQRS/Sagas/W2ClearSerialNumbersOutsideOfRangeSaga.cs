/*
 * Zeroes the SerialNumber of W2 documents and then of W2C documents, each picked by a Lucene query
 * that the helper builds from the company id and that form's serial number list. Each set-based
 * patch runs only after a wait for non-stale indexes, so the index reflects earlier writes and the
 * W2C pass starts after the W2 patch has been indexed. WaitForCompletion makes each patch finish
 * before the next step.
 */
using System.Collections.Generic;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using RalmeVia.Module.PRPay17.Models;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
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
            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            var query = QueryHelper.GetSerialNumberRangeLuceneQuery(saga.CompanyId, saga.W2SerialNumbers);
            // Unlike the W2C deassign script, this Set patch has no condition, so every matching
            // document gets 0 whether or not it carries a confirmation number.
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2Index", new IndexQuery { Query = query.ToString() },
            new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "SerialNumber", Value = 0 } }, false).WaitForCompletion();

            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            // The same query builder is reused with the W2C list against W2CIndex.
            query = QueryHelper.GetSerialNumberRangeLuceneQuery(saga.CompanyId, saga.W2CSerialNumbers);
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2CIndex", new IndexQuery { Query = query.ToString() },
            new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "SerialNumber", Value = 0 } }, false).WaitForCompletion();
        }
    }
}
