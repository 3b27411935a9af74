/*
 * Returns a single IRS941. The IRS941 is loaded directly when the query supplies an id; otherwise
 * it is the first IRS941Index match for the company, quarter and year, or null if there is none.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS941QueryHandler : QueryHandler<IRS941Query, IRS941>
    {
        private readonly IDocumentSession _session;

        public IRS941QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS941 Handle(IRS941Query query)
        {
            if (query.IRS941Id != null)
            {
                return _session.Load<IRS941>(_session.GetStringId<IRS941>(query.IRS941Id));
            }

            string fullCompanyId = _session.GetStringId<Company>(query.CompanyId);
            // The year comes from DatabaseYear on the session, not from the query. A row for the
            // same quarter with any other year does not match.
            int year = _session.DatabaseYear();
            return _session.Query<IRS941, IRS941Index>()
                .FirstOrDefault(i => i.CompanyId == fullCompanyId && i.Quarter == query.Quarter && i.Year == year);
        }
    }
}
