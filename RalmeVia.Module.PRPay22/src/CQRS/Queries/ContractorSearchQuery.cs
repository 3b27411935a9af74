/*
 * Query message asking for contractors within one company, with paging and sorting settings
 * carried in a PagingModel.
 */
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Models;
using Raven.Client.Linq;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ContractorSearchQuery : IQuery
    {
        public string CompanyId { get; set; }

        public PagingModel PagingModel { get; set; }
    }
}
