/*
 * Fetches the CFSE record for one company and the session's database year through CFSEIndex, and
 * returns null when there is none.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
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
            // The index is compared against what GetStringId returns for Company, not against the
            // raw query input.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // The year comes from DatabaseYear on the session, not from the query.
            var year = _session.DatabaseYear();
            return _session.Query<CFSE, CFSEIndex>().FirstOrDefault(i => i.CompanyId == companyId && i.Year == year);
        }
    }
}
