/*
 * Checks an unlock code against the stored license key of an application. On a match the license
 * becomes LicensedNoValidated, unlocked until the start of tomorrow, and is sent to be saved; the
 * handler returns whether the code matched.
 */
using System;
using RalmeVia.Licensing.CQRS.Commands;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Licensing.Data.Enums;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using Raven.Imports.Newtonsoft.Json;
using Raven.Json.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class ValidateUnlockCodeSaga : ISaga
    {
        public string Application { get; set; }
        public string UnlockCode { get; set; }   
    }

    public class ValidateUnlockCodeSagaHandler : SagaHandler<ValidateUnlockCodeSaga, bool>
    {
        public override bool Handle(ValidateUnlockCodeSaga saga)
        {
            var license = Bus.Execute<License>(new LicenseByApplicationSaga { Application = saga.Application });
            var key = license.ApplicationData.LicensedData.Key;
            // The expected value is the key's first five and last six characters: for example,
            // ABCDE-12345-XYZ123 gives ABCDEXYZ123. A key shorter than six characters makes
            // Substring throw.
            var keyeval = key.Substring(0, 5) + key.Substring(key.Length - 6, 6);
            var result = string.CompareOrdinal(DateTime.Now.Decrypt(saga.UnlockCode), keyeval) == 0;

            if (result)
            {
                license.ApplicationData.Status = LicenseStatus.LicensedNoValidated;
                license.ApplicationData.UnlockData.UnlockedUntil = DateTime.Today.AddDays(1);
                Bus.Send(new SaveLicenseCommand { License = license });
            }

            return result;
        }
    }
}
