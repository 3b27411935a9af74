/*
 * Query message that carries only a PagingModel for searching companies and holds no logic of its
 * own.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Paging;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanySearchQuery : IQuery
    {
        public PagingModel PagingModel { get; set; }
    }
}
