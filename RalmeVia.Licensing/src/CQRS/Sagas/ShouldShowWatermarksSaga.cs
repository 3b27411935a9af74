/*
 * Returns false only when the license status is Licensed or LicensedNoValidatedWithPrinting, and
 * true for every other status, including the demo states and LicensedNoValidated.
 */
using RalmeVia.Licensing.Data.Enums;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class ShouldShowWatermarksSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class ShouldShowWatermarksSagaHandler : SagaHandler<ShouldShowWatermarksSaga, bool>
    {
        public override bool Handle(ShouldShowWatermarksSaga query)
        {
            var license = Bus.Execute<Data.Entities.License>(new LicenseByApplicationSaga { Application = query.Application });

            var licenseStatus = license.ApplicationData.Status;

			if (licenseStatus == LicenseStatus.Licensed ||
				licenseStatus == LicenseStatus.LicensedNoValidatedWithPrinting)
			{
				return false;
			}

			return true;
        }
    }
}
