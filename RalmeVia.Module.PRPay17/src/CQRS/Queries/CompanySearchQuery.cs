/*
 * A query message for a paged company search; its only input is the PagingModel that controls the
 * paging.
 */
using simplyCQRS;
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CompanySearchQuery : IQuery
    {
        public PagingModel PagingModel { get; set; }
    }
}
