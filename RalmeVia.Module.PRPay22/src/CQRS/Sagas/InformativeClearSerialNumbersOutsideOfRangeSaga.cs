/*
 * Resets SerialNumber to 0 on a company's informative documents of one type and amended flag when
 * they match the Lucene query that QueryHelper builds from the company and the given serial-number
 * ranges. The handler turns the raw company key into a document id and passes it to
 * ResetSerialNumbers. That method waits for non-stale indexes, builds the query and runs a
 * server-side set-based patch through the type's index.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using simplyCQRS.Saga;
    using global::RalmeVia.Module.PRPay22.CQRS.Queries;
    using global::RalmeVia.Module.PRPay22.Data.Entities;
    using global::RalmeVia.Module.PRPay22.Data.Enums;
    using global::RalmeVia.Data;
    using simplyCQRS;
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay22.Models;
    using RalmeVia.Module.PRPay22.Models.Company;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
    using Raven.Client.Linq;
    using Raven.Client.Indexes;
    using RalmeVia.Module.PRPay22.Data.Indexes;
    using RalmeVia.Utils.Helpers;
    using Raven.Abstractions.Data;

    /// <summary>
    /// Input for the reset: the company key, the serial-number ranges, the form type and the
    /// amended flag.
    /// </summary>
    public class InformativeClearSerialNumbersOutsideOfRangeSaga: ISaga
    {
        public string CompanyId { get; set; }
        public List<SerialNumberModel> SerialNumbers { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativeClearSerialNumbersOutsideOfRangeSagaHandler : SagaHandler<InformativeClearSerialNumbersOutsideOfRangeSaga>
    {
        private readonly Raven.Client.IDocumentSession _session;
        public InformativeClearSerialNumbersOutsideOfRangeSagaHandler(Raven.Client.IDocumentSession session)
        {
            this._session = session;
        }

        public override void Handle(InformativeClearSerialNumbersOutsideOfRangeSaga saga)
        {
            var companyId = this._session.GetStringId<global::RalmeVia.Module.PRPay22.Data.Entities.Company>(saga.CompanyId);
            ResetSerialNumbers(companyId, saga.SerialNumbers, saga.InformativeType, saga.Amended);
        }

        private void ResetSerialNumbers(string companyId, List<SerialNumberModel> serialNumbers, InformativeType informativeType, bool amended)
        {
            // UpdateByIndex only reaches documents the index already holds, so the indexes are
            // brought up to date before patching.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // A null range list is replaced by an empty one before the query is built.
            var serialNumberRangeQuery = QueryHelper.GetSerialNumberRangeLuceneQuery(companyId, serialNumbers ?? new List<SerialNumberModel>());
            // The enum and bool are written through ToString, for example "InformativeType:
            // I480_7" and "Amended: True".
            serialNumberRangeQuery.Append(" AND InformativeType: " + informativeType);
            serialNumberRangeQuery.Append(" AND Amended: " + amended);

            // The false argument refuses to run against a stale index, and WaitForCompletion
            // blocks until every matching document has been patched.
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(
                QueryHelper.GetCorrespondingInformativeIndex(informativeType),
                new IndexQuery() { Query = serialNumberRangeQuery.ToString() },
                new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "SerialNumber", Value = 0 }
            }, false).WaitForCompletion();
        }
    }


}
