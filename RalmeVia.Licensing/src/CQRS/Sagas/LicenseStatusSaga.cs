/*
 * Returns the status of an application's license, or Demo when no record is stored, because the
 * lookup saga then supplies a new demo record.
 */
using RalmeVia.Licensing.Data.Enums;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class LicenseStatusSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class LicenseStatusSagaHandler : SagaHandler<LicenseStatusSaga, LicenseStatus>
    {
        public override LicenseStatus Handle(LicenseStatusSaga saga)
        {
            var licenseByApp = Bus.Execute<Data.Entities.License>(new LicenseByApplicationSaga { Application = saga.Application });

            return licenseByApp.ApplicationData.Status;
        }
    }
}
