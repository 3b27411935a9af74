/*
 * Carries the Informative4806SP documents found by a search, with Total and Skipped counts, in the
 * IInformativeSearchQueryResult shape.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806SP_SearchQueryResult : IInformativeSearchQueryResult<Informative4806SP>
    {
        public int Total { get; set; }

        public int Skipped { get; set; }

        public List<Informative4806SP> Informative480 { get; set; }
    }
}
