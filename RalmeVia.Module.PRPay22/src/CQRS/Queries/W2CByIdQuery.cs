/*
 * Loads one W2C by its document id through the RavenDB session. Handle returns whatever Load
 * gives, which is null when no document has that id.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CByIdQuery : IQuery
    {
        public string Id { get; set; }
    }

    public class W2CByIdQueryHandler : QueryHandler<W2CByIdQuery, W2C>
    {
        private readonly IDocumentSession _session;

        public W2CByIdQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override W2C Handle(W2CByIdQuery query)
        {
            return this._session.Load<W2C>(query.Id);
        }
    }
}
