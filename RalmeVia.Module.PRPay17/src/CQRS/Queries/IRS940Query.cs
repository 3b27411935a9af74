/*
 * Selects one IRS940 by its own id or, when that id is null, by company and year.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS940Query : IQuery
    {
        public string IRS940Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }
}
