/*
 * Fetches a single IRS944X form, either directly by id or, without an id, as the latest modified
 * form for a company and year.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS944XQuery : simplyCQRS.Query.IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS944XQueryHandler : simplyCQRS.Query.QueryHandler<IRS944XQuery, IRS944X>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public IRS944XQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override IRS944X Handle(IRS944XQuery query)
        {
            // An id that is null or empty triggers the company and year search instead of a direct
            // load.
            if (!string.IsNullOrEmpty(query.Id))
                return _session.Load<IRS944X>(_session.GetStringId<IRS944X>(query.Id));
            
            var fullCompanyId = query.CompanyId;

            int companyId;
            // Numeric company ids are converted with GetStringId<Company>. Non-numeric values are
            // assumed to be full document ids already and pass through as given.
            if (int.TryParse(query.CompanyId, out companyId))
                fullCompanyId = _session.GetStringId<Company>(companyId);

            // Ordering by LastModified descending picks the newest of several matching forms.
            // FirstOrDefault yields null when the company has none for that year.
            return _session.Query<IRS944XIndex.Result, IRS944XIndex>()
                .Where(i => i.CompanyInformation_Id == fullCompanyId && i.Year == query.Year)
                .OrderByDescending(o => o.LastModified)
                .OfType<IRS944X>()
                .FirstOrDefault();
        }
    }
}
