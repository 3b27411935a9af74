using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PreparerSearchQuery : IQuery
    {
        public string PreparerId { get; set; }
        /// <summary>
        /// Supplies search words, status filter, sort field, direction and 1-based page.
        /// </summary>
        public PagingModel PagingModel { get; set; }
    }
}
