/*
 * Writes one audit document per quarter lock event. The document combines the saga's company,
 * quarter, reason and event type with license account details and the local machine and user
 * names. It is saved immediately.
 */
using System;
using NLog;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    /// <summary>
    /// Message describing a lock event for one quarter of one company.
    /// </summary>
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

            var license = Bus.Query<License>(new LicenseByApplicationQuery {Application = moduleConfig.Name});
            // The saga carries a string id, which is converted to the numeric form this query
            // expects; the query must return a company, since its Id and Name are read directly.
            var company = Bus.Query<Company>(new CompanyQuery {CompanyId = saga.CompanyId.ToNumericId()});

            var @event = new QuarterLockEvent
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

            _session.Store(@event);
            // Saving here commits the event as soon as the handler runs, independent of any later
            // work by the caller.
            _session.SaveChanges();
        }
    }
}
