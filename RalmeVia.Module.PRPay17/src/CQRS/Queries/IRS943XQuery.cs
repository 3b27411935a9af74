/*
 * Fetches one IRS943X form. It uses the form's id when one is given. Otherwise it returns the most
 * recently modified form that the company has for the requested year.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS943XQuery : simplyCQRS.Query.IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS943XQueryHandler : simplyCQRS.Query.QueryHandler<IRS943XQuery, IRS943X>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public IRS943XQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override IRS943X Handle(IRS943XQuery query)
        {
            // Both null and empty ids skip the direct load and fall through to the company and
            // year search.
            if (!string.IsNullOrEmpty(query.Id))
                return _session.Load<IRS943X>(_session.GetStringId<IRS943X>(query.Id));

            var fullCompanyId = query.CompanyId;

            int companyId;
            // A numeric company id such as "42" becomes the company's document id. Any other
            // string is used unchanged, so callers may pass either form.
            if (int.TryParse(query.CompanyId, out companyId))
                fullCompanyId = _session.GetStringId<Company>(companyId);

            // One company and year can match several forms. Sorting on LastModified descending
            // makes the newest one win, and null is returned when none match.
            return _session.Query<IRS943XIndex.Result, IRS943XIndex>()
                .Where(i => i.CompanyInformation_Id == fullCompanyId && i.Year == query.Year)
                .OrderByDescending(o => o.LastModified)
                .OfType<IRS943X>()
                .FirstOrDefault();
        }
    }
}
