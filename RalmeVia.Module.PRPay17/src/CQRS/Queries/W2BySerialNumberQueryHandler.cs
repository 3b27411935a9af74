/*
 * Looks up one W2 for a company by serial number through W2Index. The company id passes through
 * GetStringId<Company> before the comparison, and the first matching document is returned, or null
 * when none matches.
 */
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class W2BySerialNumberQueryHandler : QueryHandler<W2BySerialNumberQuery, W2>
    {
        private readonly IDocumentSession _session;

        public W2BySerialNumberQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2 Handle(W2BySerialNumberQuery query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var serialNumber = query.SerialNumber;

            // If several documents share the company and serial number, FirstOrDefault keeps only
            // the first one the index yields.
            var result = _session.Query<W2, W2Index>()
                .FirstOrDefault(x => x.CompanyId == companyId && x.SerialNumber == serialNumber);

            return result;
        }
    }
}
