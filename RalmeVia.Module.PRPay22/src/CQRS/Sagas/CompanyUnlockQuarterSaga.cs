/*
 * Unlocks one quarter for a company. The handler sends the unlock command, logs an Unlocked event
 * that carries the caller's reason, and then waits for non-stale indexes. This order means the log
 * follows the unlock and later queries see current indexes.
 */
using System;
using System.Net.Mail;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.CQRS.Commands;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CompanyUnlockQuarterSaga : ISaga
    {
        public string CompanyId { get; set; }

        public int Quarter { get; set; }

        /// <summary>
        /// The reason is passed unchanged into the Unlocked event-log entry.
        /// </summary>
        public string Reason { get; set; }
    }

    public class CompanyUnlockQuarterSagaHandler : SagaHandler<CompanyUnlockQuarterSaga>
    {
        public override void Handle(CompanyUnlockQuarterSaga saga)
        {
            Bus.Send(
                new CompanyUnlockQuarterCommand
                {
                    Quarter = saga.Quarter,
                    CompanyId = saga.CompanyId
                }
            );

            Bus.Execute(
                new QuarterLockEventLogSaga
                {
                    CompanyId = saga.CompanyId,
                    Quarter = saga.Quarter,
                    Reason = saga.Reason,
                    Type = Data.Entities.QuarterLockEventType.Unlocked
                }
            );

            Bus.Execute(
                new WaitForNonStaleIndexesSaga()
            );
        }
    }
}
