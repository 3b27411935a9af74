using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Defines Informative4807C1SummaryQuery query
    /// </summary>
    public class Informative4807C1SummaryQuery : IQuery
    {
        /// <summary>
        /// Get or Set the Company<Id>
        /// default= null
        /// </summary>
        public string CompanyId { get; set; }
    }
}
