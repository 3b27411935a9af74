/*
 * Holds search output for the informative result interface: the Total and Skipped counts together
 * with the matching Informative4806D documents in the Informative480 list.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Query result.
    /// </summary>
    public class Informative4806D_SearchQueryResult : IInformativeSearchQueryResult<Informative4806D>
    {
        public int Total
        {
            get;
            set;
        }

        public int Skipped
        {
            get;
            set;
        }


        public List<Informative4806D> Informative480
        {
            get;
            set;
        }
    }
}
