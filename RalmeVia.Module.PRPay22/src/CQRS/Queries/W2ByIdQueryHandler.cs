/*
 * Fetches one W2 by its full document id through the RavenDB session. Handle returns whatever Load
 * gives, which is null when no document has that id.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Repositories;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2ByIdQueryHandler : QueryHandler<W2ByIdQuery, W2>
    {
        private readonly IDocumentSession _session;

        public W2ByIdQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override W2 Handle(W2ByIdQuery query)
        {
            return this._session.Load<W2>(query.Id);
        }
    }
}
