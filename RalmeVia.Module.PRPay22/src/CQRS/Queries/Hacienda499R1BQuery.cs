/*
 * Returns one Hacienda499R1B document. A given id wins and is loaded directly. Otherwise the index
 * is searched for the company's record for the requested quarter in the session's database year.
 * The result is null when nothing matches.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Hacienda499R1BQuery : IQuery
    {
        public string Hacienda499R1BId { get; set; }
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class Hacienda499R1BQueryHandler : QueryHandler<Hacienda499R1BQuery, Hacienda499R1B>
    {
        private readonly IDocumentSession _session;

        public Hacienda499R1BQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Hacienda499R1B Handle(Hacienda499R1BQuery query)
        {
            // When an id is supplied, CompanyId and Quarter are ignored.
            if (query.Hacienda499R1BId != null)
            {
                return _session.Load<Hacienda499R1B>(_session.GetStringId<Hacienda499R1B>(query.Hacienda499R1BId));
            }

            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);
            // The year comes from the session rather than from the query, so callers can pick only
            // the quarter.
            var year = _session.DatabaseYear();
            return _session.Query<Hacienda499R1B, Hacienda499R1BIndex>()
                .FirstOrDefault(i =>
                    i.CompanyId == fullCompanyId &&
                    i.Quarter == query.Quarter &&
                    i.Year == year);
        }
    }
}
