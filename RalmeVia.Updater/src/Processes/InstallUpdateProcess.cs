/*
 * Installs a downloaded update. It reads prpay.patch from the updater's folder, unzips it with
 * CompressFileProcess, decodes the bytes with Encoding.Default and deserializes the JSON into an
 * Update. Only then does it close the prpaybrowser processes and pass the update, the PRPay
 * server's path and the progress reporter to PatchProcess.ApplyPatch. Each stage returns a failed
 * outcome instead of throwing, so the browsers keep running when the patch file is missing or
 * unreadable.
 */
using Ether.Outcomes;
using NLog;
using Newtonsoft.Json;
using RalmeVia.Updater.Entities;
using System;
using System.IO;
using System.Text;
using RestSharp;

namespace RalmeVia.Updater.Processes
{
    public class InstallUpdateProcess
    {
        private readonly ILogger _logger;
        private readonly PatchProcess _patchProcess;
        private readonly AppUtilityProcesses _appUtilityProcesses;

        public InstallUpdateProcess(ILogger logger, PatchProcess patchProcess, AppUtilityProcesses appUtilityProcesses)
        {
            _logger = logger;
            _patchProcess = patchProcess;
            _appUtilityProcesses = appUtilityProcesses;
        }

        public IOutcome InstallUpdate(IProgress<int> progress)
        {
            var assemblyLocation = typeof(InstallUpdateProcess).Assembly.Location;
            var root = Path.GetDirectoryName(assemblyLocation);
            // The same path that DownloadUpdateProcess writes to.
            var patchPath = Path.Combine(root, "prpay.patch");

            _logger.Info($"Looking for patch file in `{patchPath}`.");

            if (!File.Exists(patchPath))
            {
                return Outcomes.Failure().WithMessage("Unable to find update file.");
            }

            Update updateData;

            try
            {
                _logger.Debug("Uncompressing patch file.");
                var buffer = CompressFileProcess.Uncompress(File.ReadAllBytes(patchPath));

                _logger.Debug("Reading contents of patch file.");
                // Encoding.Default is the system's default encoding, so the patch text must have
                // been written in a compatible one.
                var jsonData = Encoding.Default.GetString(buffer);
                
                _logger.Debug("Deserializing patch data.");
                updateData = JsonConvert.DeserializeObject<Update>(jsonData);
                // DeserializeObject returns null for the JSON literal null. That case is turned
                // into an exception so it takes the same failure path as a parse error.
                if (updateData == null)
                {
                    throw new Exception("Unable to parse update data. The result was null.");
                }
            } catch (Exception ex)
            {
                _logger.Warn(ex, "Exception thrown while reading or parsing patch data.");
                return Outcomes.Failure().WithMessage("Error while reading the update file.").WithMessage($"{ex.Message}");
            }
            
            try
            {
                _logger.Debug("Killing prpaybrowser instances, if any.");
                // The browsers are closed before patching. If closing fails, its outcome is
                // returned and no patch is applied.
                var closeBrowsersOutcome = _appUtilityProcesses.CloseAllPRPayBrowsers();
                if (closeBrowsersOutcome.Failure)
                {
                    return closeBrowsersOutcome;
                }

                _logger.Debug("About to run ApplyPatch(...).");
                // GetServerPath makes its HTTP call here, inside the try, so an exception from it
                // is reported the same way as one from ApplyPatch.
                return _patchProcess.ApplyPatch(updateData, this.GetServerPath(), progress);
            } catch (Exception ex)
            {
                _logger.Warn(ex, "Exception thrown while running ApplyPatch from within InstallUpdate.");
                return Outcomes.Failure().WithMessage(ex.Message);
            }            
        }

        /// <summary>
        /// Returns the raw response body of the local PRPay server's api/app/location as the path,
        /// with no parsing or status check.
        /// </summary>
        private string GetServerPath()
        {
            _logger.Debug("Communicating with RalmeVia Server to get the server path.");

            var client = RestClientFactory.ForPRPayServer();
            var request = new RestRequest("api/app/location")
            {
                RequestFormat = DataFormat.Json
            };

            var response = client.Get(request);
            _logger.Debug($"RalmeVia Server path is `{response.Content}`.");

            return response.Content;
        }
    }
}
