/*
 * Returns one I480_6B1 document. A given Id is loaded as-is. Otherwise the most recently created
 * record for the company comes from I480_6B1Index, or null if the company has none.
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
    public class I480_6B1Query : IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
    }

    public class I480_6B1QueryHandler : QueryHandler<I480_6B1Query, I480_6B1>
    {
        private readonly IDocumentSession _session;
        public I480_6B1QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override I480_6B1 Handle(I480_6B1Query query)
        {
            if (query.Id != null)
            {
                // Id goes to Load unconverted, so it must already be a full document id;
                // CompanyId, by contrast, is expanded with GetStringId.
                return _session.Load<I480_6B1>(query.Id);
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // Ordering by CreatedOn descending makes FirstOrDefault return the latest record.
            return _session.Query<I480_6B1, I480_6B1Index>()
                .OrderByDescending(x => x.CreatedOn)
                .FirstOrDefault(x => x.CompanyId == companyId);
        }
    }
}
