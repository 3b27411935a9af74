/*
 * Deletes every IRS941, IRS941X, ChauffeursInsurance, Hacienda499R1B and UnemploymentAndDisability
 * document that the session's queries return for one company. It commits the deletes in one
 * SaveChanges, then waits for indexes to catch up.
 */
using System.Linq;

using Raven.Client;

using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class QuarterlyReportsDeleteByCompanyIdSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class QuarterlyReportsDeleteByCompanyIdSagaHandler : SagaHandler<QuarterlyReportsDeleteByCompanyIdSaga>
    {
        private readonly IDocumentSession _session;

        public QuarterlyReportsDeleteByCompanyIdSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(QuarterlyReportsDeleteByCompanyIdSaga saga)
        {
            // Any runs the query once to test for matches and ToList runs it again to load them.
            // Deletes stay pending in the session until SaveChanges.
            var entityIRS941 = _session.Query<IRS941>().Where(x => x.CompanyId == saga.CompanyId);
            if (entityIRS941.Any())
                entityIRS941.ToList().ForEach(x => _session.Delete(x));

            // IRS941X carries the company on CompanyInformation.Id instead of CompanyId, so it is
            // matched there.
            var entityIRS941X = _session.Query<IRS941X>().Where(x => x.CompanyInformation.Id == saga.CompanyId);
            if (entityIRS941X.Any())
                entityIRS941X.ToList().ForEach(x => _session.Delete(x));

            var entityChauffeursInsurance = _session.Query<ChauffeursInsurance>().Where(x => x.CompanyId == saga.CompanyId);
            if (entityChauffeursInsurance.Any())
                entityChauffeursInsurance.ToList().ForEach(x => _session.Delete(x));

            var entityHacienda499R1B = _session.Query<Hacienda499R1B>().Where(x => x.CompanyId == saga.CompanyId);
            if (entityHacienda499R1B.Any())
                entityHacienda499R1B.ToList().ForEach(x => _session.Delete(x));

            var entityUnemploymentAndDisability = _session.Query<UnemploymentAndDisability>().Where(x => x.CompanyId == saga.CompanyId);
            if (entityUnemploymentAndDisability.Any())
                entityUnemploymentAndDisability.ToList().ForEach(x => _session.Delete(x));

            _session.SaveChanges();

            // Waiting after the commit keeps later index queries from still returning the deleted
            // reports.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
