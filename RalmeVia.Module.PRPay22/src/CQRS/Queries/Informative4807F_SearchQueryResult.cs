/*
 * Same shape as the Informative4807E result but typed for Informative4807F forms, fitting the same
 * IInformativeSearchQueryResult contract; its list property keeps the Informative480 name.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807F_SearchQueryResult : IInformativeSearchQueryResult<Informative4807F>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public System.Collections.Generic.List<Informative4807F> Informative480 { get; set; }
    }
}
