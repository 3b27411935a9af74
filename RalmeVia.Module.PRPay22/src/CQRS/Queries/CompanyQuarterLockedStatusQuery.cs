/*
 * Answers whether one quarter of a company is locked by reading the matching per-quarter flag on
 * the company's lock status. The company is taken from the query when the caller already holds it,
 * and is otherwise loaded by id through the injected Raven session. This lets callers that already
 * hold the entity skip a database load.
 */
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanyQuarterLockedStatusQuery : IQuery
    {
        /// <summary>
        /// When set, this entity is used as is and CompanyId is ignored.
        /// </summary>
        public Company Company { get; set; }
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class CompanyQuarterLockedStatusQueryHandler : QueryHandler<CompanyQuarterLockedStatusQuery, bool>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public CompanyQuarterLockedStatusQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override bool Handle(CompanyQuarterLockedStatusQuery query)
        {
            var company = ResolveCompany(query);

            // Quarter values other than 1, 2, 3 or 4 match no branch and fall through to false.
            if (query.Quarter == 1 && company.QuarterlyLockStatus.IsQuarter1Locked)
                return true;
            if (query.Quarter == 2 && company.QuarterlyLockStatus.IsQuarter2Locked)
                return true;
            if (query.Quarter == 3 && company.QuarterlyLockStatus.IsQuarter3Locked)
                return true;
            if (query.Quarter == 4 && company.QuarterlyLockStatus.IsQuarter4Locked)
                return true;

            return false;
        }

        private Company ResolveCompany(CompanyQuarterLockedStatusQuery query)
        {
            if (query.Company != null)
                return query.Company;

            // The short id from the query is converted to the full document id before loading.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            return _session.Load<Company>(companyId);
        }
    }
}
