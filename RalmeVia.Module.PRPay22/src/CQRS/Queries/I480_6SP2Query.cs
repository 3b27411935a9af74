/*
 * Looks up one I480_6SP2 form. With an Id, the handler loads that document and ignores CompanyId.
 * Without one, it converts CompanyId with GetStringId for Company, the same conversion the save
 * command applies, and returns the form with the newest CreatedOn, or null when the company has
 * none.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// The company's I480_6SP2 form: the one with the given Id, or else the company's latest.
    /// </summary>
    public class I480_6SP2Query : IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
    }

    public class I480_6SP2QueryHandler : QueryHandler<I480_6SP2Query, I480_6SP2>
    {
        private readonly IDocumentSession _session;

        public I480_6SP2QueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override I480_6SP2 Handle(I480_6SP2Query query)
        {
            // Only null counts as missing: an empty Id still goes to Load, passed as it comes
            // without the GetStringId conversion.
            if (query.Id != null)
            {
                return _session.Load<I480_6SP2>(query.Id);
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            return _session.Query<I480_6SP2>()
                .Where(x => x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn)
                .FirstOrDefault();
        }
    }
}
