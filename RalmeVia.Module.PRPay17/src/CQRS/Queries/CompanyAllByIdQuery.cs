/*
 * Loads every Company whose id is in CompanyIds with one session Load call and returns them as
 * they come back.
 */
using System.Collections.Generic;
using simplyCQRS;
using simplyCQRS.Query;
using Raven.Client;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CompanyAllByIdQuery : IQuery
    {
        public IEnumerable<string> CompanyIds { get; set; }
    }

    public class CompanyAllByIdQueryHandler : QueryHandler<CompanyAllByIdQuery, IEnumerable<Company>>
    {
        private readonly IDocumentSession _session;

        public CompanyAllByIdQueryHandler(IDocumentSession session)
        {
			_session = session;
        }

        public override IEnumerable<Company> Handle(CompanyAllByIdQuery query)
        {
            // The ids go to Load without the GetStringId conversion used by the other handlers, so
            // callers must supply them in the form Load expects.
            return _session.Load<Company>(query.CompanyIds);
        }
    }
}
