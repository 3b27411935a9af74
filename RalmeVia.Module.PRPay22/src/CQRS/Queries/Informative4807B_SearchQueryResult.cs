using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Informative4807B_SearchQuery query Result
    /// </summary>
    public class Informative4807B_SearchQueryResult : IInformativeSearchQueryResult<Informative4807B>
    {
        /// <summary>
        /// Get or Set the total informative in the result
        /// </summary>
        public int Total { get; set; }
        /// <summary>
        /// Get or Set the total informative skipped
        /// </summary>
        public int Skipped { get; set; }
        /// <summary>
        /// Get or Set the resulting informative registers
        /// </summary>
        public List<Informative4807B> Informative480 { get; set; }
    }
}
