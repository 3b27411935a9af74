/*
 * Fetches one IRS943 document through the injected Raven session, either by loading it by id or by
 * searching for the first one that matches a company and year.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS943QueryHandler : QueryHandler<IRS943Query, IRS943>
    {
        readonly IDocumentSession _session;

        public IRS943QueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override IRS943 Handle(IRS943Query query)
        {
            // A non-null id takes precedence, and company and year are ignored. The id goes to
            // Load as given, without GetStringId conversion, and Load yields null when no document
            // has it.
            if (query.IRS943Id != null)
                return _session.Load<IRS943>(query.IRS943Id);

            // CompanyId is compared exactly as supplied. The result is null when no document
            // matches.
            return _session
                .Query<IRS943>()
                .FirstOrDefault(i => i.CompanyId == query.CompanyId && i.Year == query.Year);
        }
    }
}
