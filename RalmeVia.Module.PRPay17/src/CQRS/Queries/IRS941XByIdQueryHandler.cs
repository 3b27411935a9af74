/*
 * Loads one IRS941X by the query's Id after passing that id through GetStringId. Load yields null
 * when no document has that id.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS941XByIdQueryHandler : QueryHandler<IRS941XByIdQuery, IRS941X>
    {
        private readonly IDocumentSession _session;

        public IRS941XByIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS941X Handle(IRS941XByIdQuery query)
        {
            return _session.Load<IRS941X>(_session.GetStringId<IRS941X>(query.Id));
        }
    }
}
