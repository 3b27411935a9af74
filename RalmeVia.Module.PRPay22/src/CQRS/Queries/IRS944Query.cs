/*
 * Returns one IRS944, loaded by id when one is given, or otherwise the first one found for a
 * company and year.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using System.Linq;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS944Query : IQuery
    {
        public string IRS944Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS944QueryHandler : QueryHandler<IRS944Query, IRS944>
    {
        readonly IDocumentSession _session;

        public IRS944QueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override IRS944 Handle(IRS944Query query)
        {
            // Any non-null id is expanded with GetStringId and loaded, and company and year are
            // not consulted.
            if (query.IRS944Id != null)
            {
                return _session.Load<IRS944>(_session.GetStringId<IRS944>(query.IRS944Id));
            }

            // The company id always goes through GetStringId here, whether or not it is numeric.
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The match needs CompanyId and Year to be equal, and the result is null when nothing
            // matches.
            return _session
                .Query<IRS944>()
                .FirstOrDefault(i => i.CompanyId == fullCompanyId && i.Year == query.Year);
        }
    }
}
