/*
 * Checks and updates the stored license of one application while holding a lock on
 * LicenseAccess.Instance. The handler loads the license through the bus and then moves it to a new
 * status based on its current one: demo licenses may expire by age, unvalidated or
 * unlock-requested ones become Licensed, retired ones lose their product registry subkey, and
 * Licensed ones are checked with a remote POST whose answer keeps, retires or demotes them. Every
 * path that gets through the switch sends the license to be saved and tries to write an encoded
 * copy of its account data to the registry. A thrown remote call or an error response returns
 * early with nothing saved.
 */
using System;
using System.ServiceModel.Security;
using System.Text;
using Microsoft.Win32;
using NLog;
using BrataLorServer.Models.V1.Entities;
using BrataLorServer.Models.V1.Enums;
using BrataLorServer.Models.V1.Requests.License;
using BrataLorServer.Models.V1.Responses.License;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Commands;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Licensing.Data.Enums;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Document.Async;
using Raven.Client.Linq;
using Raven.Json.Linq;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class ValidateLicenseSagaHandler : SagaHandler<ValidateLicenseSaga>
    {
        private Logger _nlog = LogManager.GetLogger("Server");
        private readonly RalmeVia.Logging.IComputerIdentifier _computerIdentifier;
        private IRestClient _client;

        public ValidateLicenseSagaHandler(IRestClient client, RalmeVia.Logging.IComputerIdentifier computerIdentifier)
        {
            _client = client;
            _computerIdentifier = computerIdentifier;
        }

        public override void Handle(ValidateLicenseSaga saga)
        {
            // Every call locks LicenseAccess.Instance, so two validations that lock that object
            // cannot interleave their load, status change and save. The inner lock on the same
            // object re-enters because Monitor locks are re-entrant on one thread.
            lock (LicenseAccess.Instance)
            {
                var license = Bus.Execute<License>(new LicenseByApplicationSaga {Application = saga.Application});
                var additionalMessage = "";

                // With no stored license there is nothing to validate or save, so the handler
                // leaves before taking any status path.
                if (license == null)
                {
                    _nlog.Debug("Server returned a null 'License' document. Skipping validation for now.");
                    return;
                }

                _nlog.Debug("Before Validating license: {0}", Raven.Imports.Newtonsoft.Json.JsonConvert.SerializeObject(license));

                _nlog.Info("Validating license: {0} {1}", saga.Application, saga.ProductCode);
                lock (LicenseAccess.Instance)
                {
                    switch (license.ApplicationData.Status)
                    {
                        case LicenseStatus.Demo:
                            // Age is counted from the demo installation date: an install 3.5 days
                            // ago gives DemoExpired, while 2.9 days ago stays Demo. A missing
                            // installation date makes GetDemoStatus throw.
                            license.ApplicationData.Status = GetDemoStatus(license);
                            break;

                        // The stored status stays LicensedRetired. Only the product's registry
                        // subkey is removed, and the license is still saved and its registry blob
                        // rewritten after the switch.
                        case LicenseStatus.LicensedRetired:
                            try
                            {
                                var key = Registry.LocalMachine.OpenSubKey("Software\\NorraRa Suite", true);
                                if (key != null)
                                {
                                    // DeleteSubKey throws when the subkey is absent or has subkeys
                                    // of its own; that lands in the catch below and is only
                                    // logged.
                                    key.DeleteSubKey(saga.ProductCode);
                                    key.Close();
                                }
                            }
                            catch (Exception ex)
                            {
                                _nlog.Error("Exception thrown while trying to delete a registry key. If this is a development build, then you should ignore this message.", ex);
                            }

                            break;

                        // These statuses become Licensed without any remote call. The unlock-code
                        // saga sets LicensedNoValidated, so an accepted unlock code turns into
                        // Licensed on the next validation.
                        case LicenseStatus.LicensedNoValidated:
                        case LicenseStatus.LicensedNoValidatedWithPrinting:
                        case LicenseStatus.RequestUnlock:
                            license.ApplicationData.Status = LicenseStatus.Licensed;
                            // The common save after the switch follows this one, so the license is
                            // sent twice on this path.
                            Bus.Send(new SaveLicenseCommand { License = license });
                            break;

                        case LicenseStatus.Licensed:
                            // The null-conditional reads treat a missing LicensedData like an
                            // empty account number or key, so such a license is retired without
                            // contacting the server.
                            if (string.IsNullOrWhiteSpace(license.ApplicationData.LicensedData?.AccountNumber) ||
                                string.IsNullOrWhiteSpace(license.ApplicationData.LicensedData?.Key))
                            {
                                _nlog.Info("License data without required fields was found. Retiring license as this could mean someone tampered with the database. {0}.", saga.ProductCode);
                                license.ApplicationData.Status = LicenseStatus.LicensedRetired;
                                break;
                            }

                            _nlog.Info("Calling BrataLor for license validation {0}.", saga.ProductCode);
                            var response = default(IRestResponse<LicenseValidationForPRPayResponse>);
                            try
                            {
                                response = ValidateLicense(saga.Application, saga.ProductCode, saga.Language, license);
                            }
                            catch (Exception)
                            {
                                // ValidateLicense has already logged the thrown call. Returning
                                // here skips the save, so the stored license keeps its old status
                                // until the next run.
                                return;
                            }

                            // RestSharp reports transport failures through ResponseStatus and
                            // ErrorException rather than by throwing, so this check catches failed
                            // calls that did not throw; here too the license is left unsaved.
                            if (response.ResponseStatus == ResponseStatus.Error)
                            {
                                _nlog.Error(string.Format("An exception happened when validating license for {0}. Inside Licensed catch block.", saga.ProductCode));
                                _nlog.Error("Other details:\n" +
                                          "Response status: {0}\n" +
                                          "Response status code: {1}\n" +
                                          "Response error message: {2}\n" +
                                          "Response error exception: {3}\n" +
                                          "Response raw content: {4}"
                                          , response?.ResponseStatus, response?.StatusDescription, response?.ErrorMessage, response?.ErrorException, response?.Content);
                                return;
                            }

                            // If the validation is a success, reset any validation message.
                            if (response.Data.Success)
                            {
                                // Services is rebuilt from scratch on each success as six
                                // name:value strings. The first four flags are turned into numbers
                                // by Convert.ToInt16, and the UpdateUrl and IRSeFile values are
                                // appended as they come.
                                license.ApplicationData.LicensedData.Services = new[] { "efile:" + Convert.ToInt16(response.Data.eFile),
                                                                                        "queue:" + Convert.ToInt16(response.Data.Queue),
                                                                                        "stats:" + Convert.ToInt16(response.Data.Stats),
                                                                                        "invoice:"+ Convert.ToInt16(response.Data.Invoice),
                                                                                        "updatetype:"+ response.Data.UpdateUrl,
                                                                                        "IRSeFile:" + response.Data.IRSeFile
                                                                                                       };
                                license.ApplicationData.LastValidationMessage = string.Empty;
                                license.ApplicationData.Status = LicenseStatus.Licensed;
                                // LastEffectiveValidation records the local time of the last
                                // successful check; retired or failed answers leave it unchanged.
                                license.ApplicationData.LicensedData.LastEffectiveValidation = DateTime.Now;
                                // The leading space and parentheses let this text be appended
                                // straight to the status log line, giving for example "Licensed
                                // (url)".
                                additionalMessage = string.Format(" ({0})", response.Data.UpdateUrl);
                            }
                            else if (response.Data.Retired)
                            {
                                // A retired answer changes only the status; Services, the message
                                // and LastEffectiveValidation stay as they were.
                                license.ApplicationData.Status = LicenseStatus.LicensedRetired;
                            }
                            else
                            {
                                // Any other unsuccessful answer demotes the license to Demo, so
                                // the next run judges it by demo age in GetDemoStatus.
                                license.ApplicationData.LastValidationMessage = response.Data.Message;
                                license.ApplicationData.Status = LicenseStatus.Demo;
                            }
                            break;
                    }

                    _nlog.Info("License status: {0} {1}{2}", saga.ProductCode, license.ApplicationData.Status, additionalMessage);
                    _nlog.Debug("After Validating license: {0} {1}", saga.ProductCode, Raven.Imports.Newtonsoft.Json.JsonConvert.SerializeObject(license));
                    // Statuses with no case, such as DemoExpired, reach this point unchanged and
                    // are still saved.
                    Bus.Send(new SaveLicenseCommand { License = license });

                    // Save the license blob for the uninstaller application.
                    try
                    {
                        _nlog.Info("Saving license blob for uninstaller {0}.", saga.ProductCode);
                        var application = license.ApplicationData.Application;
                        // The blob repeats the account number, key and email together with this
                        // machine's identifier, host name and IPv4 address. A null LicensedData
                        // throws here and is caught below, so a failure while building or writing
                        // the blob does not stop the handler.
                        var licenseData = new LicenseUninstallRequest
                        {
                            Email = license.ApplicationData.LicensedData.Email,
                            AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                            UserCode = _computerIdentifier.Get(),
                            ComputerName = System.Net.Dns.GetHostName(),
                            ComputerIP = Bus.Query<string>(new ComputerIPQuery()),
                            LicenseKey = license.ApplicationData.LicensedData.Key,
                            ProductCode = saga.ProductCode,
                            Language = saga.Language == "sp" ? Language.Spanish : Language.English
                        };

                        SaveLicenseDataToRegistry(application, licenseData);
                    }
                    catch (Exception ex)
                    {
                        _nlog.Error("An exception was thrown while saving license data to the registry. If this is a development build, you can ignore it.", ex);
                    }

                    _nlog.Info("Done with {0} license check.", saga.ProductCode);
                }
            }
        }

        private void SaveLicenseDataToRegistry(string application, LicenseUninstallRequest licenseData)
        {
            try
            {
                // The value is encoded in order as JSON, then UTF-8 bytes, then Base64, so the
                // registry holds one plain ASCII string; reading it back needs the reverse order.
                var serializedLicenseData = Convert.ToBase64String(Encoding.UTF8.GetBytes(Raven.Imports.Newtonsoft.Json.JsonConvert.SerializeObject(licenseData)));
                var suiteKey = Registry.LocalMachine.OpenSubKey("Software", true);
                // CreateSubKey opens the suite key when it exists and creates it otherwise. Both
                // keys are opened writable, which under HKLM needs administrative rights, and any
                // failure is only logged.
                var key = suiteKey.CreateSubKey("NorraRa Suite");

                // The value is named after the application, so each application keeps one blob and
                // a later run overwrites it.
                key.SetValue(application, serializedLicenseData);

                key.Close();
                suiteKey.Close();
            }
            catch (Exception ex)
            {
                _nlog.Error("An exception was thrown while saving license data to the registry. If this is a development build, you can ignore it.", ex);
            }
        }

        private LicenseStatus GetDemoStatus(License license)
        {
            return (DateTime.Now - license.ApplicationData.DemoData.InstallationDate.Value).TotalDays >= 3
                       ? RalmeVia.Licensing.Data.Enums.LicenseStatus.DemoExpired
                       : RalmeVia.Licensing.Data.Enums.LicenseStatus.Demo;
        }

        /// <summary>
        /// Builds and sends the validation POST with the cached stats for the application, this
        /// host's name and IPv4 address, the stored account number and key, the product code and
        /// the language ("sp" means Spanish, anything else English).
        /// </summary>
        private IRestResponse<LicenseValidationForPRPayResponse> ValidateLicense(string application, string productCode, string language, License license)
        {
            // Query the database for stats (otherwise there's no point in this method)
            var stats = Bus.Query<PrPayStats>(new StatsByApplicationQuery { Application = application });
            // Now create the request.
            var request = new RestRequest("/api/v1/license/check_prpay") { RequestFormat = DataFormat.Json, Method = Method.POST };
            request.AddBody(new LicenseValidationForPRPayRequest
            {
                AccountNumber = license.ApplicationData.LicensedData.AccountNumber,
                ComputerName = System.Net.Dns.GetHostName(),
                ComputerIP = Bus.Query<string>(new ComputerIPQuery()),
                LicenseKey = license.ApplicationData.LicensedData.Key,
                ProductCode = productCode,
                Language = language == "sp" ? Language.Spanish : Language.English,
                PrPayStats = stats
            });

            // Validate license and save response
            try
            {
                // Each catch logs at its own level and rethrows, so Handle sees every failure here
                // and stops without saving.
                return _client.Execute<LicenseValidationForPRPayResponse>(request);
            }
            // Typed exceptions before generall one
            catch (ObjectDisposedException ex)
            {
                _nlog.Warn("Object disposed exception ocurred while attempting to validate license.\n {0}", ex);
                throw;
            }
            catch (SecurityNegotiationException ex)
            {
                _nlog.Warn("SecurityNegotiationException while validating license: {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                _nlog.Fatal("General exception thrown while attempting to validate license.", ex);
                throw;
            }
        }
    }
}
