/*
 * Writes an audit entry for a quarter lock event. It reads the current module's license and the
 * company, then builds a QuarterLockEvent with the license account and email, the machine and user
 * names, and the saga's data. It stores and saves the event at once in its own session.
 */
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
  public class QuarterLockEventLogSagaHandler : SagaHandler<QuarterLockEventLogSaga>
  {
    private readonly IDocumentSession _session;

    public QuarterLockEventLogSagaHandler(IDocumentSession session)
    {
      _session = session;
    }

    public override void Handle(QuarterLockEventLogSaga saga)
    {
      ModuleConfig moduleConfig = ModuleConfig.GetModuleConfigCurrent();

      License license = Bus.Query<License>(new LicenseByApplicationQuery { Application = moduleConfig.Name });

      Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });

      QuarterLockEvent lockEvent = new QuarterLockEvent
      {
        AccountNumber = license?.ApplicationData?.LicensedData?.AccountNumber ?? "N/A",
        CompanyId = company.Id,
        CompanyName = company.Name,
        Computer = Environment.MachineName,
        Email = license?.ApplicationData?.LicensedData?.Email ?? "N/A",
        EventType = saga.Type,
        Quarter = saga.Quarter,
        Reason = saga.Reason,
        Username = Environment.UserName
      };

      _session.Store(lockEvent);
      _session.SaveChanges();
    }
  }
}
