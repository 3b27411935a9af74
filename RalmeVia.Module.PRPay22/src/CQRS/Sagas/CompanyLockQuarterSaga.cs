/*
 * Locks one quarter for a company in three bus steps. The handler first sends the lock command,
 * then records a Locked event with an empty reason through the event-log saga, and then waits for
 * non-stale indexes. Because of this order, the event is logged after the lock is sent, and later
 * queries see the updated indexes.
 */
using System;
using System.Net.Mail;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.CQRS.Commands;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CompanyLockQuarterSaga : ISaga
    {
        public string CompanyId { get; set; }

        public int Quarter { get; set; }
    }

    public class CompanyLockQuarterSagaHandler : SagaHandler<CompanyLockQuarterSaga>
    {
        public override void Handle(CompanyLockQuarterSaga saga)
        {
            Bus.Send(
                new CompanyLockQuarterCommand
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
                    Type = Data.Entities.QuarterLockEventType.Locked,
                    Reason = string.Empty
                }
            );

            Bus.Execute(
                new WaitForNonStaleIndexesSaga()
            );
        }
    }
}
