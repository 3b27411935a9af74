/*
 * Records a quarter lock event for one company. Handle reads the current module's license and the
 * company, then builds a QuarterLockEvent from the saga's type, quarter and reason plus the local
 * machine and user names. It stores and saves the event at once.
 */
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using System;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    using RalmeVia.Config;
    using simplyCQRS;
    using simplyCQRS.Saga;

    public class QuarterLockEventLogSaga : ISaga
    {
        public string CompanyId { get; set; }
        public string Reason { get; set; }
        public int Quarter { get; set; }
        public QuarterLockEventType Type { get; set; }
    }

    public class QuarterLockEventLogSagaHandler : SagaHandler<QuarterLockEventLogSaga>
    {
        private readonly IDocumentSession _session;

        public QuarterLockEventLogSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(QuarterLockEventLogSaga saga)
        {
            var moduleConfig = ModuleConfig.GetModuleConfigCurrent();
            var license = Bus.Query<License>(new LicenseByApplicationQuery { Application = moduleConfig.Name });
            var company = Bus.Query<Company>(new CompanyQuery {CompanyId = saga.CompanyId});

            // License account number and email fall back to "N/A" when the license or any nested
            // part of it is null. Machine and user names come from the process environment.
            var quarterLockEvent = new QuarterLockEvent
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

            _session.Store(quarterLockEvent);
            // The event is committed within this call.
            _session.SaveChanges();
        }
    }
}
