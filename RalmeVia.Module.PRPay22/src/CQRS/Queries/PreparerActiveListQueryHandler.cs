/*
 * Returns every preparer whose IsInactive flag is false, read through the Preparer_Search index
 * with no paging, as one list.
 */
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PreparerActiveListQueryHandler : QueryHandler<PreparerActiveListQuery, List<Preparer>>
    {
        private readonly IDocumentSession _session;

        public PreparerActiveListQueryHandler(IDocumentSession session)
        {
            _session = session;   
        }

        public override List<Preparer> Handle(PreparerActiveListQuery query)
        {
            // No wait for non-stale results is set, so a preparer saved or deactivated moments ago
            // may not be reflected yet.
            return _session.Query<Preparer, Preparer_Search>()
                .Where(p => p.IsInactive == false)
                .ToList();
        }
    }
}
