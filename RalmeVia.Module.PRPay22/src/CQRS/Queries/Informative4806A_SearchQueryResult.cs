/*
 * Result of a 4806A search: a list of matching informatives with Total and Skipped counts for
 * paging.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806A_SearchQueryResult : IInformativeSearchQueryResult<Informative4806A>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4806A> Informative480 { get; set; }
    }
}
