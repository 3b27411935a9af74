/*
 * Finds the CFSE annual report for one company in the database's current year through CFSEIndex,
 * or null when none exists.
 */
using simplyCQRS;
using simplyCQRS.Query;
using System.Linq;
using RalmeVia.Data;
using Raven.Client;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CFSEAnnualReportByCompanyIdQuery : IQuery
    {
        public string CompanyId { get; set; }

    }

    public class CFSEAnnualReportByCompanyIdQueryHandler : QueryHandler<CFSEAnnualReportByCompanyIdQuery, CFSE>
    {
        private readonly IDocumentSession _session;

        public CFSEAnnualReportByCompanyIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override CFSE Handle(CFSEAnnualReportByCompanyIdQuery query)
        {
            // The raw CompanyId is passed through GetStringId<Company>, and the index field is
            // compared with that result, not with the value the caller sent.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // The year comes from the session's database, not from the query, so the same company
            // id can give a different report in each yearly database.
            var year = _session.DatabaseYear();

            return _session.Query<CFSE, CFSEIndex>()
                .Where(i => i.CompanyId == companyId && i.Year == year)
                .FirstOrDefault();
        }
    }
}
