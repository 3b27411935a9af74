/*
 * Starts a new W2C from an existing W2. Handle loads the W2 by the query's id and hands it to
 * W2Mapping.MapW2ToW2C, whose result is returned. The handler itself saves nothing.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CNewFromW2Query : IQuery
    {
        public string W2Id { get; set; }
    }

    public class W2CNewFromW2QueryHandler : QueryHandler<W2CNewFromW2Query, W2C>
    {
        private readonly IDocumentSession _session;

        public W2CNewFromW2QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2C Handle(W2CNewFromW2Query query)
        {
            return W2Mapping.MapW2ToW2C(this._session.Load<W2>(query.W2Id));
        }
    }
}
