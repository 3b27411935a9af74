/*
 * Pairs a company-and-quarter query with a handler whose answer is true for every input, whatever
 * the company or quarter.
 */
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Query to check if a company is eligible to have a quarter locked.
    /// </summary>
    public class CompanyQuarterLockEligibleQuery : IQuery
    {
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class CompanyQuarterLockEligibleQueryHandler : QueryHandler<CompanyQuarterLockEligibleQuery, bool>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public CompanyQuarterLockEligibleQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Neither field of the query is read, so a null CompanyId or a quarter outside 1 to 4
        /// still returns true.
        /// </summary>
        public override bool Handle(CompanyQuarterLockEligibleQuery query)
        {
            return true;
        }
    }
}
