/*
 * Decides whether PRPay needs an update by querying two servers. CheckForUpdates first asks the
 * local PRPay server for its modules and picks one license. It then posts that license key to the
 * command center to get the latest version. If the installed and latest version strings are equal,
 * it returns SameVersion with no further calls; otherwise it asks the command center whether a
 * patch between the two versions is ready. Each step returns an Ether.Outcomes result, and a
 * failure is passed straight back through FromOutcome, so later requests are skipped.
 */
using System;
using System.Linq;
using System.Net;
using Ether.Outcomes;
using Newtonsoft.Json;
using NLog;
using RalmeVia.Updater.Entities;
using RalmeVia.Updater.Extensions;
using RalmeVia.Updater.RequestModels;
using RestSharp;

namespace RalmeVia.Updater.Processes
{
    public class CheckUpdatesProcess
    {
        private readonly ILogger _logger;

        public CheckUpdatesProcess(ILogger logger)
        {
            _logger = logger;
        }

        public IOutcome<UpdatePackage> CheckForUpdates()
        {
            _logger.Info("Requesting license and version information from RalmeVia.Server.");

            var prpayLicenseVersion = GetPRPayLicenseVersionInfo();
            if (prpayLicenseVersion.Failure)
            {
                return Outcomes.Failure<UpdatePackage>().FromOutcome(prpayLicenseVersion);
            }

            // The license key goes through MaskLicenseKey so only its tail reaches the log.
            _logger.Info($"Checking for update for version {prpayLicenseVersion.Value.Version}, licenseKey {MaskLicenseKey(prpayLicenseVersion.Value.LicenseKey)}, type {prpayLicenseVersion.Value.UpdateType} (info taken from module {prpayLicenseVersion.Value.Name}).");

            var latestVersionOutcome = GetLatestVersion(prpayLicenseVersion.Value.LicenseKey);
            if (latestVersionOutcome.Failure)
            {
                return Outcomes.Failure<UpdatePackage>().FromOutcome(latestVersionOutcome);
            }

            _logger.Info($"Latest version is {latestVersionOutcome.Value.Version} (update type: {latestVersionOutcome.Value.UpdateType}).");

            // This is a plain string comparison. For example, "1.2" and "1.2.0" count as
            // different, so the patch check below would still run.
            if (prpayLicenseVersion.Value.Version == latestVersionOutcome.Value.Version)
            {
                return Outcomes.Success(new UpdatePackage
                {
                    Status = UpdateStatus.SameVersion,
                    VersionFrom = prpayLicenseVersion.Value.Version,
                    VersionTo = latestVersionOutcome.Value.Version
                });
            }
            else
            {
                return CheckIfUpdateIsReady(prpayLicenseVersion.Value.Version, latestVersionOutcome.Value.Version);
            }
        }

        /// <summary>
        /// Keeps only the last four characters, so "ABCD1234" is logged as "****1234". Null, empty
        /// and keys of four characters or fewer become just "****".
        /// </summary>
        private static string MaskLicenseKey(string licenseKey)
        {
            if (string.IsNullOrEmpty(licenseKey) || licenseKey.Length <= 4)
            {
                return "****";
            }

            return "****" + licenseKey.Substring(licenseKey.Length - 4);
        }

        private IOutcome<PRPayVersionLicenseInfo> GetPRPayLicenseVersionInfo()
        {
            var client = RestClientFactory.ForPRPayServer();
            var request = new RestRequest("/api/app/", Method.GET);

            var response = client.Execute<PRPayVersionLicenseInfoModel>(request);

            // A completed 401 is checked first so that its missing-key message wins over the
            // generic failure below.
            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return Outcomes.Failure<PRPayVersionLicenseInfo>().WithMessage("Missing API Key in request. The server refused the command.");
            }

            // Transport errors and bodies that could not be deserialized both end up here.
            // RestSharp's error message is used when it has one.
            if (response.ResponseStatus != ResponseStatus.Completed || response.Data == null)
            {
                return Outcomes.Failure<PRPayVersionLicenseInfo>().WithMessage(response.ErrorMessage ?? "An error ocurred while trying to get PRPay version and license information.");
            }

            // Modules are searched by update type in a fixed priority: Public, then Hacienda, then
            // Internal. For example, modules [Internal, Public] yield the Public one.
            var producto = response.Data.Modules.FirstOrDefault(x => x.UpdateType == "Public");
            if (producto != null)
            {
                return Outcomes.Success(producto);
            }

            var hacienda = response.Data.Modules.FirstOrDefault(x => x.UpdateType == "Hacienda");
            if (hacienda != null)
            {
                return Outcomes.Success(hacienda);
            }

            var interno = response.Data.Modules.FirstOrDefault(x => x.UpdateType == "Internal");
            if (interno != null)
            {
                return Outcomes.Success(interno);
            }

            _logger.Info("All modules have demo licensing.");
            // Falls back to the first module in the list, whatever its update type.
            return Outcomes.Success(response.Data.Modules.FirstOrDefault());
        }

        /// <summary>
        /// Posts the application name and license key as JSON to the command center.
        /// </summary>
        private IOutcome<LatestVersionResponse> GetLatestVersion(string licenseKey)
        {
            var client = RestClientFactory.ForCommandCenter();
            var request = new RestRequest("/api/v2/latestVersion", Method.POST)
            {
                RequestFormat = DataFormat.Json
            };

            var data = new
            {
                Application = "PRPay",
                LicenseKey = licenseKey
            };

            request.AddBody(data);

            var result = client.Execute<LatestVersionResponse>(request);

            if (result.ResponseStatus == ResponseStatus.Completed && result.StatusCode == HttpStatusCode.Unauthorized)
            {
                return Outcomes.Failure<LatestVersionResponse>().WithMessage("Missing API Key in request. The server refused the command.");
            }

            // A 404 means the command center has no version for this application and key. Only a
            // completed 200 counts as success.
            if (result.ResponseStatus == ResponseStatus.Completed && result.StatusCode == HttpStatusCode.NotFound)
            {
                return Outcomes.Failure<LatestVersionResponse>().WithMessage("Unable to find version information for application {0} and key {1}.", data.Application, data.LicenseKey);
            }
            else if (result.ResponseStatus == ResponseStatus.Completed && result.StatusCode == HttpStatusCode.OK)
            {
                return Outcomes.Success(result.Data);
            }

            // Any other result, such as a timeout or a different status code, goes to the
            // ToFailure extension method.
            return result.ToFailure();
        }

        /// <summary>
        /// Posts both version strings to the command center. The deserialized body supplies Status
        /// and UpdateUrl.
        /// </summary>
        private IOutcome<UpdatePackage> CheckIfUpdateIsReady(string versionFrom, string versionTo)
        {
            _logger.Info("Checking if there is a patch ready.");

            var client = RestClientFactory.ForCommandCenter();
            var request = new RestRequest("/api/v2/checkIfUpdateReady", Method.POST)
            {
                RequestFormat = DataFormat.Json
            };

            request.AddBody(new
            {
                Application = "PRPay",
                VersionFrom = versionFrom,
                VersionTo = versionTo
            });

            var response = client.Execute<UpdatePackage>(request);

            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return Outcomes.Failure<UpdatePackage>().WithMessage("Missing API Key in request. The server refused the command.");
            }

            if (response.ResponseStatus != ResponseStatus.Completed || response.Data == null)
            {
                _logger.Warn(response.ErrorException, "Connection error while executing CheckIfUpdateIsReady.");
                return Outcomes.Failure<UpdatePackage>().WithMessage(response.ErrorMessage ?? "Connection error while checking if update patch is ready.");
            }

            _logger.Info($"This is what the server said: status->`{response.Data.Status.ToString()}`, message->`{response.Data.UpdateUrl}`.");
            // VersionFrom and VersionTo are set from the values sent, so the caller sees the
            // versions this request was made for.
            response.Data.VersionFrom = versionFrom;
            response.Data.VersionTo = versionTo;

            return Outcomes.Success(response.Data);
        }
    }
}
