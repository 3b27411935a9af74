/*
 * Stores the demo installation date of an application's license and saves the record, but only if
 * no date is set yet, so repeated calls keep the first date.
 */
using System;
using RalmeVia.Licensing.CQRS.Commands;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class SetInstallationDateSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class SetInstallationDateSagaHandler : SagaHandler<SetInstallationDateSaga>
    {
        public override void Handle(SetInstallationDateSaga saga)
        {
            var license = Bus.Execute<Data.Entities.License>(new LicenseByApplicationSaga { Application = saga.Application });
            // A license that is not stored comes back with a date already set, so in that case
            // this returns without saving.
            if (license.ApplicationData.DemoData.InstallationDate.HasValue)
            {
                return;
            }

            license.ApplicationData.DemoData.InstallationDate = DateTime.Now;

            Bus.Send(new SaveLicenseCommand { License = license });
        }
    }
}
