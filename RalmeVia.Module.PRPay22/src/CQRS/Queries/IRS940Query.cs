/*
 * Finds one IRS940 return, either directly by document id or as a company's return for a given
 * year through IRS940Index. The id path is checked first, so when IRS940Id is set, CompanyId and
 * Year are ignored.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS940Query : IQuery
    {
        #region Properties

        public string IRS940Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }

        #endregion Properties
    }

    public class IRS940QueryHandler : QueryHandler<IRS940Query, IRS940>
    {
        private readonly IDocumentSession _session;

        public IRS940QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS940 Handle(IRS940Query query)
        {
            if (query.IRS940Id != null)
            {
                var id = _session.GetStringId<IRS940>(query.IRS940Id);
                return _session.Load<IRS940>(id);
            }

            // The company id is compared only after passing through GetStringId, which is the form
            // the index query matches against. If no return matches, FirstOrDefault yields null.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            return _session
            .Query<IRS940, IRS940Index>()
            .FirstOrDefault(i => i.CompanyId == companyId && i.Year == query.Year);
        }
    }
}
