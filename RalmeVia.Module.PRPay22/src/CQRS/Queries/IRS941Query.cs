/*
 * Finds one IRS941 return, either by document id or by company and quarter through IRS941Index.
 * When IRS941Id is set, the id path wins and the other inputs are ignored.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS941Query : IQuery
    {
        #region Properties

        public string IRS941Id { get; set; }
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
        #endregion Properties
    }

    public class IRS941QueryHandler : QueryHandler<IRS941Query, IRS941>
    {
        private readonly IDocumentSession _session;

        public IRS941QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS941 Handle(IRS941Query query)
        {
            if (query.IRS941Id != null)
            {
                var id = _session.GetStringId<IRS941>(query.IRS941Id);
                return _session.Load<IRS941>(id);
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // The year is not taken from the query; it comes from the session's DatabaseYear. So
            // the same Quarter value can match a different return depending on the session. Null
            // is returned when nothing matches.
            var year = _session.DatabaseYear();
            return _session
            .Query<IRS941, IRS941Index>()
            .FirstOrDefault(i => i.CompanyId == companyId && i.Quarter == query.Quarter && i.Year == year);
        }
    }
}
