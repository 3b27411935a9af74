/*
 * Loads one company directly by its document id, without an index, so the result does not depend
 * on index freshness.
 */
using simplyCQRS;
using simplyCQRS.Query;
using Raven.Client;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CompanyQuery : IQuery
    {
        /// <summary>
        /// Passed to Load unchanged. There is no GetStringId conversion, unlike the other handlers
        /// here.
        /// </summary>
        public string CompanyId { get; set; }
    }

    public class CompanyQueryHandler : QueryHandler<CompanyQuery, Company>
    {
        private readonly IDocumentSession _session;

        public CompanyQueryHandler(IDocumentSession session)
        {
			_session = session;
        }

        public override Company Handle(CompanyQuery query)
        {
            // Returns null when no company has that id.
            return _session.Load<Company>(query.CompanyId);
		}
    }
}
