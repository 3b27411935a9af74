using RalmeVia.Module.PRPay22.Data.Entities;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// One page of matched preparers, plus Total, the count of all matches across every page.
    /// </summary>
    public class PreparerSearchQueryResult
    {
        public IList<Preparer> Preparers { get; set; }
        public int Total { get; set; }
    }
}
