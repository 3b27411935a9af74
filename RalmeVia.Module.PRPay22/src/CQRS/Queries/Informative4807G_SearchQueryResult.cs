/*
 * Result of a 4807G search: a list of matching informatives with Total and Skipped counts for
 * paging.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807G_SearchQueryResult : IInformativeSearchQueryResult<Informative4807G>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807G> Informative480 { get; set; }
    }
}
