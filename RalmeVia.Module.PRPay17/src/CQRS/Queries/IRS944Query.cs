/*
 * Returns an IRS944 form, loaded by its id when one is given and otherwise found by company and
 * year.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS944Query : simplyCQRS.Query.IQuery
    {
        public string IRS944Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS944QueryHandler : simplyCQRS.Query.QueryHandler<IRS944Query, IRS944>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public IRS944QueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override IRS944 Handle(IRS944Query query)
        {
            // Only a null id leads to the company search. An empty string still goes to Load.
            if (query.IRS944Id != null)
                return _session.Load<IRS944>(_session.GetStringId<IRS944>(query.IRS944Id));
            
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // This queries IRS944 documents without an explicit ordering. If several match,
            // nothing here fixes which one comes back, and null is returned when none match.
            return _session.Query<IRS944>()
                .FirstOrDefault(i => i.CompanyId == fullCompanyId && i.Year == query.Year);
        }
    }
}
