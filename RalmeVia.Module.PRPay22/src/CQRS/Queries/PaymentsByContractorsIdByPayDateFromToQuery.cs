/*
 * Finds the payments of one informative type for a set of contractors, up to a pay date,
 * optionally narrowed by a start date and a business unit. The handler uses the current module's
 * document store and opens a short-lived session for each call instead of using an injected one.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PaymentsByContractorsIdByPayDateFromToQuery : IQuery
    {
        /// <summary>
        /// Only payments with exactly this InformativeTypeId are returned.
        /// </summary>
        public InformativeType InformativeTypeId { get; set; }
        public string BusinessUnit { get; set; }
        public List<string> ContractorsId { get; set; }
        /// <summary>
        /// The lower bound is optional and inclusive, and null means no lower bound.
        /// </summary>
        public DateTime? PayDateFrom { get; set; }
        /// <summary>
        /// The upper bound is required and inclusive.
        /// </summary>
        public DateTime PayDateTo { get; set; }
    }

    public class PaymentsByContractorsIdByPayDateFromToQueryResult
    {
        public List<Payment> Payments { get; set; }
        /// <summary>
        /// Total is computed on demand as the number of Payments. It throws if Payments has been
        /// set to null.
        /// </summary>
        public int Total { get { return Payments.Count; } }

        public PaymentsByContractorsIdByPayDateFromToQueryResult()
        {
            // Starting with an empty list keeps Total valid before any payments are assigned.
            Payments = new List<Payment>();
        }
    }

    public class PaymentsByContractorsIdByPayDateFromToQueryHandler : QueryHandler<PaymentsByContractorsIdByPayDateFromToQuery, PaymentsByContractorsIdByPayDateFromToQueryResult>
    {
        IDocumentStore _store;

        /// <summary>
        /// The store is resolved once, when the handler is constructed, from the name of the
        /// current module's configuration.
        /// </summary>
        public PaymentsByContractorsIdByPayDateFromToQueryHandler(DocumentStoreCollection storeCollection)
        {
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override PaymentsByContractorsIdByPayDateFromToQueryResult Handle(PaymentsByContractorsIdByPayDateFromToQuery query)
        {
            // Each call opens its own session and disposes it at the end. The returned payments
            // are therefore detached from any session.
            using (var session = _store.OpenSession())
            {
                // In matches a payment whose ContractorId is any entry of ContractorsId.
                var payments = session.Query<Payment>()
                    .Where(x => x.InformativeTypeId == query.InformativeTypeId && x.ContractorId.In(query.ContractorsId) && x.PayDate <= query.PayDateTo);
                // With From set to the first day of a month and To set to its last day, the result
                // is that month's payments, including both end days. Leaving From null returns
                // every payment up to To.
                if (query.PayDateFrom.HasValue)
                {
                    payments = payments.Where(x => x.PayDate >= query.PayDateFrom.Value);
                }

                // A null or empty BusinessUnit skips this filter, so payments from every business
                // unit are included.
                if (!string.IsNullOrEmpty(query.BusinessUnit))
                {
                    payments = payments.Where(x => x.BusinessUnit == query.BusinessUnit);
                }

                // ToList runs the query while the session is still open, before the using block
                // disposes it.
                return new PaymentsByContractorsIdByPayDateFromToQueryResult { Payments = payments.ToList() };
            }
        }
    }
}
