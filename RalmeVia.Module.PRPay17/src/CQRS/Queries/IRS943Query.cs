/*
 * Selects one IRS943 by its own id or, when that id is null, by company and year.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS943Query : IQuery
    {
        public string IRS943Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }
}
