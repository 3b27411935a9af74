/*
 * Result of an Informative4807E search, exposing Total, Skipped and the form list through
 * IInformativeSearchQueryResult for the shared collection helper.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807E_SearchQueryResult : IInformativeSearchQueryResult<Informative4807E>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public System.Collections.Generic.List<Informative4807E> Informative480 { get; set; }
    }
}
