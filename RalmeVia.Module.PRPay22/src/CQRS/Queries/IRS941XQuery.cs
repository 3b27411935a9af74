/*
 * Query message naming a company and a quarter, answered with the most recently modified matching
 * IRS941X.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS941XQuery : IQuery
    {
        public string CompanyId { set; get; }
        public int Quarter { set; get; }
    }
}
