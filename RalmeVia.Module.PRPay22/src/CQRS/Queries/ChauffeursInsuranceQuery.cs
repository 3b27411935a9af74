/*
 * Returns one ChauffeursInsurance record either directly by its id or, when no id is given, by
 * company, quarter and database year through ChauffeursInsuranceIndex.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ChauffeursInsuranceQuery : IQuery
    {
        /// <summary>
        /// Query could be by ChauffeursInsuranceId or/and CompanyId and Quarter
        /// </summary>
        public string ChauffeursInsuranceId { get; set; }
        public string CompanyId { get; set; }
        /// <summary>
        /// Read only when ChauffeursInsuranceId is null or empty, and compared as is against the
        /// index's Quarter.
        /// </summary>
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
            // A non-empty id wins, so CompanyId and Quarter are ignored; Load returns null if the
            // document is missing.
            if (!string.IsNullOrEmpty(query.ChauffeursInsuranceId))
            {
                return _session.Load<ChauffeursInsurance>(_session.GetStringId<ChauffeursInsurance>(query.ChauffeursInsuranceId));
            }
            // Fallback lookup: the first index match for this company, quarter and year, or null.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var year = _session.DatabaseYear();
            return
                _session.Query<ChauffeursInsurance, ChauffeursInsuranceIndex>()
                    .FirstOrDefault(
                        i => i.CompanyId == companyId && i.Quarter == query.Quarter && i.Year == year);
        }
    }
}
