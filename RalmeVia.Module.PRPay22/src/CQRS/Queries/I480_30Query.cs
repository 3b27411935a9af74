/*
 * Returns one I480_30 document. A given Id is loaded as-is. Otherwise the most recently created
 * record for the company comes from I480_30Index, or null if the company has none.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class I480_30Query : IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
    }

    public class I480_30QueryHandler : QueryHandler<I480_30Query, I480_30>
    {
        private readonly IDocumentSession _session;
        public I480_30QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override I480_30 Handle(I480_30Query query)
        {
            if (query.Id != null)
            {
                // The Id is passed straight to Load without GetStringId, unlike CompanyId below,
                // so it must already be a full document id.
                return _session.Load<I480_30>(query.Id);
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // Sorting by CreatedOn descending before FirstOrDefault picks the newest match.
            return _session.Query<I480_30, I480_30Index>()
                .OrderByDescending(x => x.CreatedOn)
                .FirstOrDefault(x => x.CompanyId == companyId);
        }
    }
}
