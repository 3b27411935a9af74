/*
 * Downloads an update from a URL to prpay.patch beside the updater's own assembly, which is where
 * InstallUpdateProcess looks for it. Progress is reported as a percentage through the caller's
 * IProgress. Errors during the delete or the download are logged and returned as a failed outcome
 * rather than thrown.
 */
using Ether.Outcomes;
using NLog;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace RalmeVia.Updater.Processes
{
    public class DownloadUpdateProcess
    {
        private readonly ILogger _logger;

        public DownloadUpdateProcess(ILogger logger)
        {
            _logger = logger;
            // Sets TLS 1.2 for the whole process each time an instance is created.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public async Task<IOutcome> DownloadUpdate(string downloadUrl, IProgress<int> progress)
        {
            var assemblyLocation = typeof(DownloadUpdateProcess).Assembly.Location;
            var root = Path.GetDirectoryName(assemblyLocation);
            var patchPath = Path.Combine(root, "prpay.patch");

            _logger.Debug($"Patch file will be downloaded to {patchPath}");

            var webClient = new WebClient();

            webClient.DownloadProgressChanged += (object o, DownloadProgressChangedEventArgs a) => {
                // The percentage of bytes received, so 512 of 2048 bytes reports 25.
                progress.Report((int)((double)a.BytesReceived / a.TotalBytesToReceive * 100));
            };

            webClient.DownloadFileCompleted += (object o, System.ComponentModel.AsyncCompletedEventArgs a) =>
            {
                // Reports 100 when the download finishes.
                progress.Report(100);
            };

            try
            {
                // An older patch file is removed first so it is not left at the path that
                // InstallUpdateProcess reads.
                if (File.Exists(patchPath))
                {
                    File.Delete(patchPath);
                }

                _logger.Debug($"Downloading {downloadUrl}");
                await webClient.DownloadFileTaskAsync(downloadUrl, patchPath);
                _logger.Debug("Done.");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "An error ocurred while trying to download the update.");
                return Outcomes.Failure().WithMessage("An error ocurred while trying to download the update.").WithMessage(ex.Message);
            }

            return Outcomes.Success();
        }
    }
}
