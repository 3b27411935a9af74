/*
 * Unlocks one quarter for a company by sending the unlock command and logging an Unlocked event
 * that carries the caller's reason. It then waits for non-stale indexes, so later reads reflect
 * the unlocked state.
 */
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class CompanyUnlockQuarterSagaHandler : SagaHandler<CompanyUnlockQuarterSaga>
  {
    public override void Handle(CompanyUnlockQuarterSaga saga)
    {
      Bus.Send(new CompanyUnlockQuarterCommand { Quarter = saga.Quarter, CompanyId = saga.CompanyId });
      Bus.Execute(new QuarterLockEventLogSaga()
                  {
                    CompanyId = saga.CompanyId,
                    Quarter = saga.Quarter,
                    Reason = saga.Reason,
                    Type = QuarterLockEventType.Unlocked
                  });

      Bus.Execute(new WaitForNonStaleIndexesSaga());
    }
  }

  public class CompanyUnlockQuarterSaga : ISaga
  {
    public string CompanyId { get; set; }

    public int Quarter { get; set; }

    /// <summary>
    /// Reason is copied into the event log entry only; the unlock command itself does not receive
    /// it.
    /// </summary>
    public string Reason { get; set; }
  }
}
