/*
 * Asks for a summary for one company, identified by CompanyId.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807B17BSummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }
}
