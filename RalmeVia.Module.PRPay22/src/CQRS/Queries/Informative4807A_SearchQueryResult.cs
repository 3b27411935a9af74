/*
 * Carries one page of 4807A search matches, plus the Total and Skipped counts that the search
 * handler sets.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807A_SearchQueryResult
    {       
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807A> Informative4807A { get; set; }        
    }
}
