/*
 * Pairs a list of informative returns with Total and Skipped counts.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesSearchQueryResult
    {
        #region Properties

        public List<InformativeReturnBase> Informatives { get; set; }
        public int Total { get; set; }
        public int Skipped { get; set; }

        #endregion Properties
    }
}
