/*
 * Returns the full informative return documents for a company, informative type and amended flag,
 * keeping only those with a nonzero serial number. All of them are read through
 * Informatives_InformativeReturnsIndex.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesWithSerialNumberQueryHandler : QueryHandler<InformativesWithSerialNumberQuery, List<InformativeReturnBase>>
    {
        private readonly IDocumentSession _session;

        public InformativesWithSerialNumberQueryHandler(IDocumentSession session)
        {
            // Raises the per-session request cap to int.MaxValue, as in
            // InformativesSerialNumbersInUseQueryHandler.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<InformativeReturnBase> Handle(InformativesWithSerialNumberQuery query)
        {
            string companyId = _session.GetStringId<Company>(query.CompanyId);
            // InformativeType is a filter on this one index rather than a choice of index per
            // type. GetCollection produces the returned list.
            return _session.GetCollection(_session.Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
                .Where(x => x.CompanyId == companyId && x.InformativeType == query.InformativeType && x.Amended == query.Amended && x.SerialNumber != 0));
        }
    }
}
