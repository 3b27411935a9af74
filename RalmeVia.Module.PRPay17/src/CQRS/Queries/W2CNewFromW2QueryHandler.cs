/*
 * Loads a W2 by id and maps it into a new W2C through W2Mapping.MapW2ToW2C; the handler saves
 * nothing, so the W2C is only returned to the caller.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Mappings;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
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
            var w2 = _session.Load<W2>(query.W2Id);

            return W2Mapping.MapW2ToW2C(w2);
        }
    }
}
