/*
 * Preparer search request; text, status filter, sorting and paging all come from PagingModel.
 */
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Models.Paging;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PreparerSearchQuery : IQuery
    {
        public string PreparerId { get; set; }
        public PagingModel PagingModel { get; set; }
    }
}
