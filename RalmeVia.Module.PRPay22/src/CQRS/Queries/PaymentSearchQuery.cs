/*
 * Carries the criteria for a payment search: the contractor, the company and the paging settings.
 */
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// The search query.
    /// </summary> 
    public class PaymentSearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        /// <summary>
        /// Holds the page and size settings for the search results.
        /// </summary>
        public PagingModel PagingModel { get; set; }
        public string CompanyId { get; set; }
    }
}
