using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// PayDateFrom is nullable, while PayDateTo is always set.
    /// </summary>
    public class PaymentsByContractorsIdByPayDateFromToQuery : IQuery
    {
        public InformativeType InformativeTypeId { get; set; }
        public string BusinessUnit { get; set; }
        public List<string> ContractorsId { get; set; }
        public DateTime? PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class PaymentsByContractorsIdByPayDateFromToQueryResult
    {
        public List<Payment> Payments { get; set; }
        /// <summary>
        /// Total is computed from Payments rather than stored, so it always equals the list's
        /// count.
        /// </summary>
        public int Total { get { return Payments.Count; } }

        public PaymentsByContractorsIdByPayDateFromToQueryResult()
        {
            // Payments starts as an empty list, so a result with no matches has Total 0 instead of
            // throwing.
            Payments = new List<Payment>();
        }
    }

    public class PaymentsByContractorsIdByPayDateFromToQueryHandler : QueryHandler<PaymentsByContractorsIdByPayDateFromToQuery, PaymentsByContractorsIdByPayDateFromToQueryResult>
    {
        IDocumentStore _store;

        /// <summary>
        /// Uses the document store registered for the current module's name instead of a session
        /// injected per request.
        /// </summary>
        public PaymentsByContractorsIdByPayDateFromToQueryHandler(DocumentStoreCollection storeCollection)
        {
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override PaymentsByContractorsIdByPayDateFromToQueryResult Handle(PaymentsByContractorsIdByPayDateFromToQuery query)
        {
            var result = new PaymentsByContractorsIdByPayDateFromToQueryResult();
            if (query.ContractorsId == null || query.ContractorsId.Count == 0)
                return result;

            using (var session = _store.OpenSession())
            {
                // The contractors' payments of the informative type paid up to PayDateTo (and from
                // PayDateFrom when set), of the business unit when one is named.
                var payments = session.Query<Payment>()
                    .Where(p => p.InformativeTypeId == query.InformativeTypeId && p.ContractorId.In(query.ContractorsId) && p.PayDate <= query.PayDateTo)
                    .Take(int.MaxValue)
                    .ToList();
                result.Payments = payments
                    .Where(p => (!query.PayDateFrom.HasValue || p.PayDate >= query.PayDateFrom.Value) && (string.IsNullOrEmpty(query.BusinessUnit) || p.BusinessUnit == query.BusinessUnit))
                    .ToList();
            }
            return result;
        }
    }
}
