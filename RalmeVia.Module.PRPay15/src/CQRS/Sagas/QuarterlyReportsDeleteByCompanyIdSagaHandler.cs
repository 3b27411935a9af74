/*
 * Removes every quarterly report of five document types that belongs to one company. Each type is
 * queried by company and its matches are marked for deletion. One SaveChanges then commits all of
 * the deletions together. Afterward the handler waits for indexes, so later index queries do not
 * return the deleted reports.
 */
using System.Linq;
using NLog;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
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
            // Any runs a separate query first. ToList then loads the documents so each one can be
            // passed to Delete.
            var irs941 = _session.Query<IRS941>().Where(x => x.CompanyId == saga.CompanyId);
            if (irs941.Any())
                irs941.ToList().ForEach(x => _session.Delete(x));

            // IRS941X documents hold the company id in a nested CompanyInformation object rather
            // than a top-level CompanyId.
            var irs941X = _session.Query<IRS941X>().Where(x => x.CompanyInformation.Id == saga.CompanyId);
            if (irs941X.Any())
                irs941X.ToList().ForEach(x => _session.Delete(x));

            var chauffeursInsurance = _session.Query<ChauffeursInsurance>().Where(x => x.CompanyId == saga.CompanyId);
            if (chauffeursInsurance.Any())
                chauffeursInsurance.ToList().ForEach(x => _session.Delete(x));

            var hacienda499R1B = _session.Query<Hacienda499R1B>().Where(x => x.CompanyId == saga.CompanyId);
            if (hacienda499R1B.Any())
                hacienda499R1B.ToList().ForEach(x => _session.Delete(x));

            var unemploymentAndDisability = _session.Query<UnemploymentAndDisability>().Where(x => x.CompanyId == saga.CompanyId);
            if (unemploymentAndDisability.Any())
                unemploymentAndDisability.ToList().ForEach(x => _session.Delete(x));

            // Until this call the deletes are only queued in the session; nothing is removed from
            // the store before it.
            _session.SaveChanges();

            // The wait comes after saving because the indexes can only catch up once the deletes
            // are committed.
            Bus.Execute(new WaitForNonStaleIndexesSaga {DocumentStore = _session.Advanced.DocumentStore});
        }
    }
}
