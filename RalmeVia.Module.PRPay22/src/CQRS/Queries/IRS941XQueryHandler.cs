/*
 * Turns an IRS941XQuery into a single IRS941X by querying the IRS941XIndex through the session
 * injected at construction. The company id may arrive as a bare number, which is first expanded
 * into the full Company document id. The index rows are then filtered by company and quarter and
 * ordered newest first by LastModified, and the first one is returned, or null when nothing
 * matches.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS941XQueryHandler : QueryHandler<IRS941XQuery, IRS941X>
    {

        private readonly IDocumentSession _session;

        public IRS941XQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS941X Handle(IRS941XQuery query)
        {
            var fullCompanyId = query.CompanyId;
            int n;
            // A purely numeric id such as "42" is expanded through GetStringId<Company>; any other
            // string is used unchanged as the full id.
            if (int.TryParse(query.CompanyId, out n))
            {
                fullCompanyId = _session.GetStringId<Company>(n);
            }


            // OfType<IRS941X> switches the result type from the index row to IRS941X after
            // ordering, and FirstOrDefault keeps only the newest match.
            return _session.Query<IRS941XIndex.Result, IRS941XIndex>()
                .Where(i => i.CompanyInformation_Id == fullCompanyId &&
                            i.Quarter == query.Quarter)
                .OrderByDescending(o => o.LastModified)
                .OfType<IRS941X>()
                .FirstOrDefault();
        }

    }
}
