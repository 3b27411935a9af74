/*
 * Query carrying a company id and a year for the reports overview.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ReportsOverviewQuery : IQuery
    {
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }
}
