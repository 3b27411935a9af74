/*
 * Looks up the stored license for one application through a bus query. When none is stored, it
 * returns a new, unsaved demo record whose installation date is now. Any exception is logged and
 * gives a null result.
 */
using System;
using NLog;
using RalmeVia.Licensing.CQRS.Queries;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class LicenseByApplicationSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class LicenseByApplicationSagaHandler : SagaHandler<LicenseByApplicationSaga, Data.Entities.License>
    {
        private Logger _nlog = LogManager.GetLogger("Server");

        public override Data.Entities.License Handle(LicenseByApplicationSaga saga)
        {
            try
            {
                Data.Entities.License license = Bus.Query<Data.Entities.License>(new LicenseByApplicationQuery {  Application = saga.Application });
                // The fallback record is not saved here; callers that change it must send a save
                // command themselves.
                if (license != null)
                {
                    return license;
                }

                _nlog.Debug("License was not found for this application. Setting license to DEMO.");

                // Status is assigned after DemoData, and the Demo case of the setter resets
                // LicensedData and UnlockData but not DemoData.
                license = new Data.Entities.License
                {
                    ApplicationData = new Data.Entities.ApplicationData
                    {
                        Application = saga.Application,
                        DemoData = new Data.Entities.DemoData
                        {
                            InstallationDate = DateTime.Now
                        },
                        Status = Data.Enums.LicenseStatus.Demo
                    }
                };

                return license;
            }
            catch(Exception ex)
            {
                _nlog.Error("Exception thrown while looking for license (at LicenseByApplicationSagaHandler). No action will be taken.");
                _nlog.Error(ex);
                return null;
            }
        }
    }
}
