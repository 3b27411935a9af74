/*
 * Returns a single IRS943X, either loaded by id or found as the most recently modified entry for a
 * company and year in IRS943XIndex.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS943XQuery : IQuery
    {
        /// <summary>
        /// When this is non-empty, CompanyId and Year are ignored.
        /// </summary>
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
    }

    public class IRS943XQueryHandler : QueryHandler<IRS943XQuery, IRS943X>
    {
        readonly IDocumentSession _session;

        public IRS943XQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override IRS943X Handle(IRS943XQuery query)
        {
            if (!string.IsNullOrEmpty(query.Id))
            {
                // The id is passed through GetStringId before loading. The result is null if no
                // such document exists.
                return _session.Load<IRS943X>(_session.GetStringId<IRS943X>(query.Id));
            }

            var fullCompanyId = query.CompanyId;
            int id;
            // Only a CompanyId that parses as an int is expanded. For example, "42" becomes
            // GetStringId<Company>(42), while any non-numeric value is used unchanged as if it
            // were already the full id.
            if (int.TryParse(query.CompanyId, out id))
            {
                fullCompanyId = _session.GetStringId<Company>(id);
            }

            // Sorting by LastModified descending means FirstOrDefault picks the latest edit when
            // several entries share the company and year. OfType converts the index result rows
            // into IRS943X, and the method returns null when nothing matches.
            return _session
                .Query<IRS943XIndex.Result, IRS943XIndex>()
                .Where(i => i.CompanyInformation_Id == fullCompanyId && i.Year == query.Year)
                .OrderByDescending(o => o.LastModified)
                .OfType<IRS943X>()
                .FirstOrDefault();
        }
    }
}
