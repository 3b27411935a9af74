/*
 * Loads one preparer document by its id directly from the session, without going through an index.
 */
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PreparerQueryHandler : QueryHandler<PreparerQuery, Preparer>
    {
        private readonly IDocumentSession _session;

        public PreparerQueryHandler(IDocumentSession session)
        {
            _session = session;   
        }

        public override Preparer Handle(PreparerQuery query)
        {
            // A null, empty or whitespace id returns null without touching the session.
            if (string.IsNullOrWhiteSpace(query.Id)) { return null; }

            return _session.Load<Preparer>(query.Id);
        }
    }
}
