/*
 * Returns a single IRS940. The IRS940 is loaded directly when the query supplies an id; otherwise
 * it is the first IRS940Index match for the company and year, or null if there is none.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS940QueryHandler : QueryHandler<IRS940Query, IRS940>
    {
        private readonly IDocumentSession _session;

        public IRS940QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS940 Handle(IRS940Query query)
        {
            // Any non-null id, even an empty one, takes this branch, and CompanyId and Year are
            // then ignored.
            if (query.IRS940Id != null)
            {
                return _session.Load<IRS940>(_session.GetStringId<IRS940>(query.IRS940Id));
            }

            // GetStringId converts the query's CompanyId into the form that is compared with
            // IRS940.CompanyId.
            string fullCompanyId = (_session.GetStringId<Company>(query.CompanyId));
            return _session.Query<IRS940, IRS940Index>()
                .FirstOrDefault(i => i.CompanyId == fullCompanyId && i.Year == query.Year);
        }
    }
}
