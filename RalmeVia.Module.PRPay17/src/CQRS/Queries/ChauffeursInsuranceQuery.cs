/*
 * Returns one ChauffeursInsurance record. It is loaded directly when an id is given; otherwise it
 * is found by company, quarter and the database year through ChauffeursInsuranceIndex.
 */
using System;
using simplyCQRS;
using simplyCQRS.Query;
using System.Linq;
using RalmeVia.Data;
using Raven.Client;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class ChauffeursInsuranceQuery : IQuery
    {
        public string ChauffeursInsuranceId { get; set; }
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class ChauffeursInsuranceQueryHandler : QueryHandler<ChauffeursInsuranceQuery, ChauffeursInsurance>
    {
        private readonly IDocumentSession _session;

        public ChauffeursInsuranceQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override ChauffeursInsurance Handle(ChauffeursInsuranceQuery query)
        {
            // A non-empty id takes priority, and CompanyId and Quarter are then ignored
            // completely.
            if (!String.IsNullOrEmpty(query.ChauffeursInsuranceId))
            {
                return _session.Load<ChauffeursInsurance>(_session.GetStringId<ChauffeursInsurance>(query.ChauffeursInsuranceId));
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var year = _session.DatabaseYear();

            // Quarter is compared as given, so an unset Quarter of 0 only matches records stored
            // with quarter 0. FirstOrDefault gives null when nothing matches.
            return _session.Query<ChauffeursInsurance, ChauffeursInsuranceIndex>()
                .Where(i => i.CompanyId == companyId && i.Quarter == query.Quarter && i.Year == year)
                .FirstOrDefault();
        }
    }
}
