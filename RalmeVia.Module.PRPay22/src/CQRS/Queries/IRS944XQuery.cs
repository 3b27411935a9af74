/*
 * Returns one IRS944X, either loaded by id or taken as the latest-modified match for a company and
 * year in IRS944XIndex.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS944XQuery : IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS944XQueryHandler : QueryHandler<IRS944XQuery, IRS944X>
    {
        readonly IDocumentSession _session;

        public IRS944XQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override IRS944X Handle(IRS944XQuery query)
        {
            // A non-empty Id is decisive. It is expanded with GetStringId, and Load returns null
            // when the document is absent.
            if (!string.IsNullOrEmpty(query.Id))
            {
                return _session.Load<IRS944X>(_session.GetStringId<IRS944X>(query.Id));
            }

            var fullCompanyId = query.CompanyId;
            int id;
            // A numeric CompanyId such as "42" is expanded with GetStringId<Company>. Anything
            // that does not parse as an int is kept as an already full id.
            if(int.TryParse(query.CompanyId, out id))
            {
                fullCompanyId = _session.GetStringId<Company>(id);
            }

            // Descending LastModified makes FirstOrDefault return the most recently changed match,
            // or null. OfType maps the index rows to IRS944X.
            return _session
                .Query<IRS944XIndex.Result, IRS944XIndex>()
                .Where(i => i.CompanyInformation_Id == fullCompanyId && i.Year == query.Year)
                .OrderByDescending(o => o.LastModified)
                .OfType<IRS944X>()
                .FirstOrDefault();
        }
    }
}
