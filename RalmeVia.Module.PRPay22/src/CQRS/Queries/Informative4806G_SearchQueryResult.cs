/*
 * Holds one page of 4806G forms, plus the Total and Skipped counts filled in from the search.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806G_SearchQueryResult : IInformativeSearchQueryResult<Informative4806G>
    {
        public int Total { get; set; }

        public int Skipped { get; set; }

        public List<Informative4806G> Informative480 { get; set; }
    }
}
