/*
 * Returns the newest IRS94x PIN registration, found either by company or by registration id.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS94xPinRegistrationQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }
        public string Id { get; set; }

        #endregion Properties
    }

    public class IRS94xPinRegistrationQueryHandler : QueryHandler<IRS94xPinRegistrationQuery, IRS94xPinRegistration>
    {
        #region Constructors

        public IRS94xPinRegistrationQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion Constructors

        #region Methods

        public override IRS94xPinRegistration Handle(IRS94xPinRegistrationQuery query)
        {
            // A null, empty or whitespace CompanyId counts as absent, which switches the lookup to
            // the Id path.
            var fullCompanyId = string.IsNullOrWhiteSpace(query.CompanyId) ? null : _session.GetStringId<Company>(query.CompanyId);

            // Exactly one of the two If filters applies. When both a CompanyId and an Id are
            // given, the Id is ignored. The Id is compared exactly as passed, without GetStringId.
            // Sorting by CreatedOn descending makes FirstOrDefault pick the latest registration,
            // or null when none match.
            return _session.Query<IRS94xPinRegistration, IRS94xPinRegistrationIndex>()
            .If(fullCompanyId == null, c => c.Where(i => i.Id == query.Id))
            .If(fullCompanyId != null, c => c.Where(i => i.CompanyId == fullCompanyId))
            .OrderByDescending(x => x.CreatedOn)
            .FirstOrDefault();
        }

        #endregion Methods

        #region Fields

        private readonly IDocumentSession _session;

        #endregion Fields
    }
}
