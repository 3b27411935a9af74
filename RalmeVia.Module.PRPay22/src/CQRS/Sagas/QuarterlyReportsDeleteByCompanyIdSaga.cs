/*
 * Removes every quarterly report document of one company: 941, 941X, chauffeurs' insurance,
 * Hacienda 499R-1(B), and unemployment and disability. Each type is queried by company and its
 * matches are queued for deletion in one session. A single SaveChanges commits all of them
 * together, then the handler waits for indexes to catch up.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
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
      // Retrieve all 941s for company
      IQueryable<IRS941> query941 = _session
        .Query<IRS941>()
        .Where(x => x.CompanyId == saga.CompanyId);

      // If there is any deleting them.
      if (query941.Any())
      {
        // Any issues its own query before ToList fetches the documents. Deletes are only queued
        // here and reach the database at SaveChanges.
        query941.ToList().ForEach(x => _session.Delete(x));
      }

      // Retrieve all 941Xs for company
      IQueryable<IRS941X> query941X = _session
        .Query<IRS941X>()
        .Where(x => x.CompanyInformation.Id == saga.CompanyId);

      // 941X documents link to their company through CompanyInformation.Id rather than a CompanyId
      // field.
      if (query941X.Any())
      {
        query941X.ToList().ForEach(x => _session.Delete(x));
      }

      // Retrieve all Chauffeurs' Insurance for company
      IQueryable<ChauffeursInsurance> queryChauffeursInsurance = _session
        .Query<ChauffeursInsurance>()
        .Where(x => x.CompanyId == saga.CompanyId);

      if (queryChauffeursInsurance.Any())
      {
        queryChauffeursInsurance.ToList().ForEach(x => _session.Delete(x));
      }

      // Retrieve all Hacienda499R-1(B)s for company
      IQueryable<Hacienda499R1B> queryHacienda499R1B = _session
        .Query<Hacienda499R1B>()
        .Where(x => x.CompanyId == saga.CompanyId);


      if (queryHacienda499R1B.Any())
      {
        queryHacienda499R1B.ToList().ForEach(x => _session.Delete(x));
      }

      // Retrieve all Unemployments and Temporary Disability for company
      IQueryable<UnemploymentAndDisability> queryunemploymentAndDisability = _session
        .Query<UnemploymentAndDisability>()
        .Where(x => x.CompanyId == saga.CompanyId);

      if (queryunemploymentAndDisability.Any())
      {
        queryunemploymentAndDisability.ToList().ForEach(x => _session.Delete(x));
      }

      // Deletions of all five report types are committed in one call, so nothing is removed if an
      // earlier query throws.
      _session.SaveChanges();

      // Waits so that index queries run after this handler do not still return the deleted
      // reports.
      Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
    }
  }
}
