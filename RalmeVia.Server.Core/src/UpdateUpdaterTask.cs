/*
 * Replaces the updater service's binaries when their file version differs from the given server
 * version, then starts that service again. Do stops the Windows service and deletes the Updater
 * folder's .exe, .dll, .pdb and .xml files through Delete's retry loop. It then extracts
 * LatestUpdater.zip into that folder. A failed upgrade is logged and the start-with-retries block
 * still runs, but matching versions return early and skip both.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using NLog;

namespace RalmeVia.Server.Core
{
    public class UpdateUpdaterTask
    {
        public void Do(Logger logger, string serverVersion)
        {
            var updaterService = new ServiceController("RalmeVia Updater Service");

            try
            {
                var path =
                    Path.GetDirectoryName(
                        Assembly.GetExecutingAssembly()
                            .Location);

                var updaterPath = Path.Combine(path, @"Updater");

                var updaterVersion = FileVersionInfo.GetVersionInfo(Path.Combine(updaterPath, "RalmeVia.Updater.exe"))
                    .FileVersion;

                logger.Info($"Updater version is {updaterVersion}");

                // This compares the FileVersion strings as text. When they are equal the service
                // is neither stopped nor restarted.
                if (serverVersion == updaterVersion)
                {
                    return;
                }

                logger.Info("Stopping Updater Service to upgrade it.");
                try
                {
                    updaterService.Stop();
                    updaterService.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(2));
                    logger.Info("Updater Service stopped.");
                }
                catch (Exception ex)
                {
                    // A failed Stop is only a warning; deletion goes ahead regardless.
                    logger.Warn("Updater was probably already stopped. Got an exception.", ex);
                }

                // Gives the stopped service a moment before its files are removed.
                Thread.Sleep(1000);

                logger.Info("Deleting old updater.");
                foreach (var file in Directory.EnumerateFiles(updaterPath, "*.exe"))
                {
                    Delete(logger, file);
                }

                foreach (var file in Directory.EnumerateFiles(updaterPath, "*.dll"))
                {
                    Delete(logger, file);
                }

                foreach (var file in Directory.EnumerateFiles(updaterPath, "*.pdb"))
                {
                    Delete(logger, file);
                }

                foreach (var file in Directory.EnumerateFiles(updaterPath, "*.xml"))
                {
                    Delete(logger, file);
                }

                Thread.Sleep(1);

                // Extracts into the same Updater folder that was just cleared of those file types.
                new FastZip().ExtractZip(Path.Combine(path, "LatestUpdater.zip"), updaterPath, null);
            }
            catch (Exception ex)
            {
                // Catching here lets a failed upgrade still fall through to the restart below.
                logger.Fatal("Error thrown while attempting to update the RalmeVia Updater Service.", ex);
            }

            Thread.Sleep(1000);

            bool startServiceSucceeded = false;
            int startServiceRetries = 0;

            while (!startServiceSucceeded)
            {
                try
                {
                    logger.Info("Starting Updater Service.");
                    // Refresh updates the controller's cached status after the earlier Stop.
                    updaterService.Refresh();
                    updaterService.Start();
                    updaterService.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                    startServiceSucceeded = true;
                }
                catch (Exception ex)
                {
                    // An inner "already running" message counts as success; continue then ends the
                    // loop because the flag is set.
                    if (ex.InnerException?.Message != null && ex.InnerException.Message.Contains("An instance of the service is already running"))
                    {
                        startServiceSucceeded = true;
                        continue;
                    }
                    // Retries start at 0, so failures at counts 0, 1 and 2 are warned about and
                    // retried 2 seconds apart. The fourth failure, at count 3, is logged as fatal
                    // and rethrown out of Do.
                    if (startServiceRetries >= 3)
                    {
                        logger.Fatal($"Exception thrown while trying to start the updater service. This is retry #{startServiceRetries}. Giving up.", ex);
                        throw;
                    }
                    logger.Warn($"Exception thrown while trying to start the updater service. This is retry #{startServiceRetries}.", ex);
                    startServiceRetries++;
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Tries up to 10 times, one second apart, stopping at the first delete that does not
        /// throw. After ten failures it returns quietly and leaves the file.
        /// </summary>
        public void Delete(Logger logger, string file)
        {
            for (int iter = 0; iter < 10; iter++)
            {
                logger.Debug($"Deleting `{file}`. Attempt #{iter}.");
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    logger.Warn($"Error while trying to delete `{file}`: `{ex.Message}` Retry-ing in 1 second.");
                    Thread.Sleep(1000);
                    continue;
                }

                break;
            }
        }
    }
}
