/*
 * Holds one page of Informative4806B records returned by a search, with the Total and Skipped
 * counts beside the list.
 */
using System;
using System.Collections.Generic;

using RalmeVia.Module.PRPay26.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4806B_SearchQueryResult : IInformativeSearchQueryResult<Informative4806B>
    {
        public Int32 Total { get; set; }

        public Int32 Skipped { get; set; }

        public List<Informative4806B> Informative480 { get; set; }
    }
}
