/*
 * Returns one IRS943. It is loaded by id when the query gives one; otherwise it is the first
 * IRS943 for the company and year, or null.
 */
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS943QueryHandler : QueryHandler<IRS943Query, IRS943>
    {
        private readonly IDocumentSession _session;

        public IRS943QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS943 Handle(IRS943Query query)
        {
            if (query.IRS943Id != null)
            {
                // Here the ids are passed as given, with no GetStringId conversion.
                return _session.Load<IRS943>(query.IRS943Id);
            }
            // The fallback query names no index, so the session's query is built from IRS943
            // alone.
            return _session.Query<IRS943>()
                .FirstOrDefault(i => i.CompanyId == query.CompanyId && i.Year == query.Year);
        }
    }
}
