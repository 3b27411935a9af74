/*
 * Holds the inputs of a payment search: the contractor id, the company id, and a PagingModel with
 * the paging settings.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Indexes;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PaymentSearchQuery : simplyCQRS.Query.IQuery
    {
        public string ContractorId { get; set; }
        public PagingModel PagingModel { get; set; }
        public string CompanyId { get; set; }
    }
}
