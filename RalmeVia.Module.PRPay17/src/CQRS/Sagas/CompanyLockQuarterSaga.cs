/*
 * Locks one quarter for a company by sending the lock command and recording a Locked event with an
 * empty reason. It then waits until indexes are no longer stale, so later queries see the change.
 */
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class CompanyLockQuarterSagaHandler : SagaHandler<CompanyLockQuarterSaga>
  {
    public override void Handle(CompanyLockQuarterSaga saga)
    {
      Bus.Send(new CompanyLockQuarterCommand { Quarter = saga.Quarter, CompanyId = saga.CompanyId });
      Bus.Execute(new QuarterLockEventLogSaga
        {
          CompanyId = saga.CompanyId,
          Quarter = saga.Quarter,
          Type = QuarterLockEventType.Locked,
          Reason = string.Empty,
        });
      Bus.Execute(new WaitForNonStaleIndexesSaga());
    }
  }

  /// <summary>
  /// Quarter is passed unchanged to both the lock command and the event log entry.
  /// </summary>
  public class CompanyLockQuarterSaga : ISaga
  {
    public string CompanyId { get; set; }

    public int Quarter { get; set; }
  }
}
