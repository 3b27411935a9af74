/*
 * Selects one IRS941 by its own id or, when that id is null, by company and quarter.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS941Query : IQuery
    {
        public string IRS941Id { get; set; }
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }
}
