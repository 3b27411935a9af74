/*
 * Defines a query for payments of a set of contractors, limited by informative type and a pay date
 * range whose start is optional, together with its result holder. The handler shown here resolves
 * its document store in the constructor.
 */
using System;
using System.Collections.Generic;
using Raven.Client;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PaymentsByContractorsIdByPayDateFromToQuery : simplyCQRS.Query.IQuery
    {
        public InformativeType InformativeTypeId { get; set; }
        public List<string> ContractorsId { get; set; }
        public DateTime? PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class PaymentsByContractorsIdByPayDateFromToQueryHandler :
        simplyCQRS.Query.QueryHandler<PaymentsByContractorsIdByPayDateFromToQuery,
            PaymentsByContractorsIdByPayDateFromToQueryResult>
    {
        private IDocumentStore _store;

        public PaymentsByContractorsIdByPayDateFromToQueryHandler(DocumentStoreCollection storeCollection)
        {
            // The store is chosen by the name of the module config that is current when the
            // handler is constructed, and it stays fixed for the handler's lifetime.
            _store = storeCollection.GetDocumentStoreConfigByModuleName(RalmeVia.Config.ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }
    }

    public class PaymentsByContractorsIdByPayDateFromToQueryResult
    {
        public List<Payment> Payments { get; set; }
        /// <summary>
        /// Total is recomputed from Payments on every read. The constructor starts Payments as an
        /// empty list, so a new result reports 0. Payments must stay non-null for Total to be read.
        /// </summary>
        public int Total => Payments.Count;

        public PaymentsByContractorsIdByPayDateFromToQueryResult()
        {
            Payments = new List<Payment>();
        }
    }
}
