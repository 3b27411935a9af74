/*
 * Finds the IRS94xPinRegistration with the latest CreatedOn, either for a company or for a given
 * id, and returns null when nothing matches.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS94xPinRegistrationQueryHandler : QueryHandler<IRS94xPinRegistrationQuery, IRS94xPinRegistration>
    {
        private readonly IDocumentSession _session;

        public IRS94xPinRegistrationQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IRS94xPinRegistration Handle(IRS94xPinRegistrationQuery query)
        {
            // A null, empty or whitespace CompanyId leaves fullCompanyId null, which switches the
            // filter to Id; otherwise Id is ignored. The two If calls test opposite conditions on
            // fullCompanyId.
            string fullCompanyId = string.IsNullOrWhiteSpace(query.CompanyId) ? null : _session.GetStringId<Company>(query.CompanyId);
            return _session.Query<IRS94xPinRegistration, IRS94xPinRegistrationIndex>()
                .If(fullCompanyId == null, c => c.Where(i => i.Id == query.Id))
                .If(fullCompanyId != null, c => c.Where(i => i.CompanyId == fullCompanyId))
                .OrderByDescending(x => x.CreatedOn)
                .FirstOrDefault();
        }
    }
}
