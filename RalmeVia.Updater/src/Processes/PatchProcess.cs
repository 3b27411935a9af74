/*
 * Applies an update to an installation by staging. It copies the installation's files into a fresh
 * temporary folder, stops the server and RavenDB services, applies each file change to the staged
 * copy, then copies the staged tree back over the installation. ApplyPatch runs these steps in a
 * fixed order and reports progress from 0 to 100. CopyFilesToFolder handles locked destinations by
 * waiting, renaming them aside as .old and retrying. The RavenDB port is read before any file
 * changes and written back through an external helper program afterwards.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Ether.Outcomes;
using Ether.Outcomes.Builder;
using Microsoft.Win32;
using NLog;
using RalmeVia.Updater.Entities;

namespace RalmeVia.Updater.Processes
{
    public class PatchProcess
    {
        private readonly ILogger _logger;


        public PatchProcess(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// If serverRootPath is empty or missing, a failure is returned before anything is copied
        /// or stopped. Progress bands are 0–5 for setup and stops, 5–20 for staging, 20–70 for the
        /// changes and 75–100 for the move, version and configs. Exceptions inside the try become a
        /// failure outcome.
        /// </summary>
        public IOutcome ApplyPatch(Update update, string serverRootPath, IProgress<int> progress)
        {
            progress.Report(0);

            try
            {
                if (string.IsNullOrEmpty(serverRootPath) || !Directory.Exists(serverRootPath))
                {
                    _logger.Warn("PatchProcess.ApplyPatch(): Error getting server root path");
                    return Outcomes.Failure().WithMessage("Unable to find PRPay directory on disk.");
                }

                progress.Report(1);
                var serverPath = new DirectoryInfo(serverRootPath);
                var ravenDbPath = new DirectoryInfo(Path.Combine(serverRootPath, "RavenDb"));
                var launcherPath = new DirectoryInfo(Path.Combine(serverRootPath, "Launcher"));

                // Chromium lives under machine-wide application data but is staged into
                // updateFolder\Chromium, so the final copy places it in the installation root's
                // Chromium folder.
                var chromePath = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Chromium"));
                var updateFolder = GetUpdateFolder();
                var updateFolderModulesFolder = GetModuleFolder(updateFolder);
                var modulesFolder = new DirectoryInfo(GetModuleFolder(serverPath.FullName));
                // Read while the current RavenDB config is still in place; UpdateConfigFiles
                // writes this value back after the staged files replace it.
                var ravenPort = GetRavenPort(serverRootPath);

                // Only top-level installation files are copied here; RavenDb, Launcher and Modules
                // are staged recursively below.
                CopyFilesToFolder(serverPath, updateFolder, false);
                progress.Report(1);

                _logger.Info("Stopping RalmeVia Server");
                // Both services are stopped before their folders are staged; ApplyPatch itself
                // does not start them again.
                ServiceControlProcess.StopService("RalmeVia Server");
                progress.Report(2);
                _logger.Info("RalmeVia Server stopped");

                progress.Report(3);
                _logger.Info("Stopping RavenDB");
                ServiceControlProcess.StopService("RavenDB");
                progress.Report(4);
                _logger.Info("RavenDB stopped");

                // Copy all files over to the update folder
                progress.Report(5);
                // Created explicitly because CopyFilesToFolder makes destination folders only for
                // files it actually copies.
                Directory.CreateDirectory(Path.Combine(updateFolder, "Chromium"));
                CopyFilesToFolder(chromePath, Path.Combine(updateFolder, "Chromium"), true);
                progress.Report(10);

                Directory.CreateDirectory(Path.Combine(updateFolder, "RavenDb"));
                CopyFilesToFolder(ravenDbPath, Path.Combine(updateFolder, "RavenDb"), true);
                progress.Report(15);

                CopyFilesToFolder(launcherPath, Path.Combine(updateFolder, "Launcher"), true);
                progress.Report(20);

                CopyFilesToFolder(modulesFolder, updateFolderModulesFolder, true);

                var progressPercent = 0d;
                // Each change is resolved against both the staged folder and the installation
                // root. Entries whose path starts with "update" in any letter case are skipped, as
                // are paths that resolve outside either folder.
                for (var i = 0; i < update.Changes.Count; i++)
                {
                    if (update.Changes[i].File.ToLower().StartsWith("update"))
                    {
                        continue;
                    }

                    var updateFilePath = GetPathInFolder(updateFolder, update.Changes[i].File);
                    var serverFilePath = GetPathInFolder(serverRootPath, update.Changes[i].File);
                    if (updateFilePath == null || serverFilePath == null)
                    {
                        _logger.Warn("PatchProcess.ApplyPatch(): Skipping file outside of the installation folder: {0}", update.Changes[i].File);
                        continue;
                    }

                    switch (update.Changes[i].Change)
                    {
                        // Added writes into the staged copy, creating its directory first;
                        // File.Create truncates any file already at that path.
                        case ChangeType.Added:
                            _logger.Info($"Adding file {update.Changes[i].File}");

                            var directory = Path.GetDirectoryName(updateFilePath) ?? string.Empty;
                            if (!Directory.Exists(directory))
                            {
                                _logger.Info($"Directory {directory} doesn't exist. Creating it first.");
                                Directory.CreateDirectory(directory);
                                _logger.Info(Directory.Exists(directory)
                                                 ? "Directory created successfully."
                                                 : "Unable to create directory. The next File.Create operation is going to fail...");
                            }

                            var newFile = File.Create(updateFilePath);
                            // Data is Base64 text whose decoded bytes pass through
                            // CompressFileProcess.Uncompress before being written.
                            var bytes = CompressFileProcess.Uncompress(Convert.FromBase64String(update.Changes[i].Data));
                            newFile.Write(bytes, 0, bytes.Length);
                            newFile.Close();
                            _logger.Info($"Added file {update.Changes[i].File}");
                            break;

                        // Deleted removes the file from both the installation and the staged copy,
                        // since the final copy would otherwise bring the staged file back. A
                        // missing installation file skips the entry with continue, which also
                        // skips its progress report; a failed delete is only logged.
                        case ChangeType.Deleted:
                            _logger.Info($"Deleting file {update.Changes[i].File}");

                            if (!File.Exists(serverFilePath))
                            {
                                _logger.Warn("PatchProcess.ApplyPatch(): Tried to delete a file that doesn't exist: {0}", update.Changes[i].File);
                                continue;
                            }

                            try
                            {
                                File.Delete(serverFilePath);
                                File.Delete(updateFilePath);
                            }
                            catch (Exception ex)
                            {
                                _logger.Warn("PatchProcess.ApplyPatch(): Error deleting file: {0}. Error was {1}", update.Changes[i].File, ex);
                            }

                            _logger.Info($"Deleted file {update.Changes[i].File}");
                            break;

                        // Existing overwrites the staged copy whether or not the installation had
                        // the file.
                        case ChangeType.Existing:
                            _logger.Info($"Updating file {update.Changes[i].File}");
                            if (!File.Exists(serverFilePath))
                            {
                                _logger.Warn("PatchProcess.ApplyPatch(): the file i needed to update doesn't exist: {0}. Updating anyway.", update.Changes[i].File);
                            }

                            File.WriteAllBytes(updateFilePath, CompressFileProcess.Uncompress(Convert.FromBase64String(update.Changes[i].Data)));
                            _logger.Info($"Updated file {update.Changes[i].File}");
                            break;
                    }
                    // Maps entry i onto 20–70: with 10 changes, i = 4 gives 20 + 50 × 0.4 = 40,
                    // and the last entry reports 65.
                    progressPercent = 20 + ((50 * ((double)i / update.Changes.Count)));
                    progress.Report((int)progressPercent);
                }

                progress.Report(75);

                _logger.Info("Preparing to move files...");

                // Give some more time for the file system to cool off before doing the file copy
                Thread.Sleep(5000);
                progress.Report(80);

                _logger.Info($"Moving files from temp update folder {updateFolder} to installation folder {serverPath.FullName}");
                // The whole staged tree overwrites the installation, including the unchanged
                // copies made earlier; .old files are not carried over.
                CopyFilesToFolder(new DirectoryInfo(updateFolder), serverPath.FullName, true);
                _logger.Info($"Moved files from temp update folder {updateFolder} to installation folder {serverPath.FullName}");

                progress.Report(90);

                _logger.Info($"Updating version to PRPay {update.ToVersion}");
                UpdateVersion("PRPay", update.ToVersion);

                progress.Report(95);

                _logger.Info("Updating config files.");
                // Runs after the move so the staged config files cannot overwrite the ports
                // reapplied here.
                UpdateConfigFiles(serverRootPath, ravenPort);

                _logger.Info("PatchProcess.ApplyPatch(): done.");
                progress.Report(100);
                return Outcomes.Success();
            }
            catch (Exception e)
            {
                _logger.Error(e, "Exception thrown in PatchProcess.ApplyPatch()");

                // Only the exception message is returned; the full exception goes to the log.
                return Outcomes.Failure().WithMessage(e.Message);
            }
        }

        #region Helper methods.

        /// <summary>
        /// Runs the installation's helper executable with GetAppSettings on the RavenDB config and
        /// the Raven/Port key, and uses its exit code as the port. It blocks until the helper
        /// exits; if the helper cannot start, the exception reaches ApplyPatch's catch.
        /// </summary>
        private int GetRavenPort(string prpayPath)
        {
            _logger.Info("Getting RavenDB port.");

            var prpayCustomActions = Path.Combine(prpayPath, "RalmeVia.CustomActions.Console.exe");
            var ravenConfig = Path.Combine(prpayPath, "RavenDB", "Raven.Server.exe.config");

            var requestProcess = Process.Start(prpayCustomActions, $@"GetAppSettings ""{ravenConfig}"" ""Raven/Port""");
            requestProcess.WaitForExit();
            var responseProcessExitCode = requestProcess.ExitCode;

            _logger.Info($"RavenDB port is {responseProcessExitCode}.");

            return responseProcessExitCode;
        }

        /// <summary>
        /// Uses the helper to write the updater's ServerPort and port settings into the launcher
        /// and server configs. It also writes the saved RavenDB port into the RavenDB config and
        /// the server's Raven connection string. Each run is awaited before the next starts, so
        /// edits to the same file never overlap.
        /// </summary>
        private void UpdateConfigFiles(string prpayPath, int ravenPort)
        {
            var prpayCustomActions = Path.Combine(prpayPath, "RalmeVia.CustomActions.Console.exe");
            var launcherConfig = Path.Combine(prpayPath, "Launcher", "PRPayLauncher.exe.config");
            var serverConfig = Path.Combine(prpayPath, "RalmeVia.Server.exe.config");
            var ravenConfig = Path.Combine(prpayPath, "RavenDB", "Raven.Server.exe.config");

            // Read from this updater's own configuration, not from the installation.
            var prpayPort = ConfigurationManager.AppSettings["ServerPort"];
            var updaterPort = ConfigurationManager.AppSettings["port"];

            // Update Launcher config
            _logger.Info("Executing customactions for PRPay Launcher.");

            Process.Start(prpayCustomActions, $@"EditAppSettings ""{launcherConfig}"" UpdaterPort {updaterPort}")
                   .WaitForExit();

            Process.Start(prpayCustomActions, $@"EditAppSettings ""{launcherConfig}"" PRPayPort {prpayPort}")
                    .WaitForExit();

            // Update RavenDB config 
            _logger.Info("Executing customactions for RavenDB.");

            Process.Start(prpayCustomActions, $@"EditAppSettings ""{ravenConfig}"" ""Raven/Port"" {ravenPort}")
                   .WaitForExit();

            // Update PRPay Server config
            _logger.Info("Executing customactions for RalmeVia Server.");

            Process.Start(prpayCustomActions, $@"EditAppSettings ""{serverConfig}"" port {prpayPort}")
                   .WaitForExit();

            Process.Start(prpayCustomActions, $@"EditAppSettings ""{serverConfig}"" UpdatePort {updaterPort}")
                   .WaitForExit();

            Process.Start(prpayCustomActions, $@"ConnectionString ""{serverConfig}"" Raven ""Url=http://localhost:{ravenPort}/""")
                   .WaitForExit();
        }

        /// <summary>
        /// Makes a randomly named folder under the temp path; creating its Modules subfolder also
        /// creates the parent.
        /// </summary>
        private string GetUpdateFolder()
        {
            var updateFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(GetModuleFolder(updateFolder));

            _logger.Info($"Update folder created at: {updateFolder}");
            return updateFolder;
        }

        /// <summary>
        /// Sets DisplayVersion on the HKLM Software uninstall key for app, trying the native path
        /// first and then Wow6432Node. If neither key exists, nothing is written and nothing is
        /// reported.
        /// </summary>
        private void UpdateVersion(string app, string version)
        {
            const string uninstallKey = @"Microsoft\Windows\CurrentVersion\Uninstall\";
            const string wowUninstallKey = @"Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

            var localMachine = Registry.LocalMachine;
            var key = localMachine.OpenSubKey($@"Software\{uninstallKey}{app}", RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (key == null)
            {
                key = localMachine.OpenSubKey($@"Software\{wowUninstallKey}{app}", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (key == null)
                {
                    return;
                }
            }

            key.SetValue("DisplayVersion", version);
            key.Close();
        }

        /// <summary>
        /// Used for both the staging folder and the installation root.
        /// </summary>
        private static string GetModuleFolder(string updateFolder)
        {
            return Path.Combine(updateFolder, "Modules");
        }

        /// <summary>
        /// Returns the absolute path of relativePath under baseFolder, or null if it resolves
        /// outside it. The base gets one trailing separator so C:\srv2 does not match C:\srv\. For
        /// example, base C:\srv with ..\x.dll resolves to C:\x.dll and yields null, while
        /// Modules\a.dll yields C:\srv\Modules\a.dll.
        /// </summary>
        private static string GetPathInFolder(string baseFolder, string relativePath)
        {
            var basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(baseFolder, relativePath));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
        }

        /// <summary>
        /// Copies files into destinationFolder, keeping relative subfolders when includeAll
        /// searches recursively and taking top-level files only otherwise. Files ending in .old are
        /// skipped so renamed-aside files are never copied on, and destination files are
        /// overwritten.
        /// </summary>
        private void CopyFilesToFolder(DirectoryInfo sourceFolder, string destinationFolder, bool includeAll)
        {
            // Get the sub folders then copy all files over
            foreach (var file in sourceFolder
                    .GetFiles("*.*", includeAll ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                    .Where(f => !f.Name.EndsWith(".old")))
            {
                // Removing the source path leaves a leading separator that Substring(1) drops:
                // source C:\a with a file in C:\a\b\c gives \b\c, then b\c.
                var subfolder = sourceFolder.FullName == file.DirectoryName
                                    ? string.Empty
                                    : file.DirectoryName?.Replace(sourceFolder.FullName, string.Empty);

                var copyFolderDestination = Path.Combine(destinationFolder, string.IsNullOrEmpty(subfolder) ? "" : subfolder.Substring(1));
                if (!Directory.Exists(copyFolderDestination))
                {
                    Directory.CreateDirectory(copyFolderDestination);
                }

                var currentFile = Path.Combine(copyFolderDestination, file.Name);
                var attemptCount = 0;



                // Waits up to five times, 500 ms apart, for an existing destination to become
                // writable; after five waits an existing file is renamed aside to .old.
                while (IsFileLocked(currentFile) && attemptCount < 5)
                {
                    Thread.Sleep(500);
                    attemptCount += 1;
                }

                if (attemptCount == 5 && File.Exists(currentFile))
                {
                    RenameLockedFile(currentFile);
                }

                _logger.Info($"Copying file `{file.Name}` to Update folder");

                attemptCount = 0;
                var processed = false;

                // Attempts 0 to 5 log and retry, attempts 6 to 9 also rename the destination aside
                // first, and a failure at attempt 10 is rethrown. That gives at most 11 tries,
                // with no delay between them.
                while (!processed)
                {
                    try
                    {
                        file.CopyTo(currentFile, true);
                        processed = true;
                    }
                    catch (Exception e)
                    {
                        if (attemptCount > 5 && attemptCount < 10)
                        {
                            _logger.Warn(e, $"An exception was thrown while attempting to copy file `{file.Name}`. Retrying.");
                            _logger.Info("Attempting the alternate method of renaming destination file to see if this solves the problem.");
                            RenameLockedFile(currentFile);
                        }

                        if (attemptCount == 10)
                        {
                            _logger.Error(e, $"An exception was thrown while attempting to copy file `{file.Name}`. Aborting.");
                            throw;
                        }

                        _logger.Warn(e, $"An exception was thrown while attempting to copy file `{file.Name}`. Retrying.");
                        attemptCount += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Moves lockedFile to lockedFile.old. File.Move fails when the target exists, so an
        /// earlier .old is deleted first; if that delete fails, the earlier file is moved to a
        /// GUID-named .old file in the same folder.
        /// </summary>
        private void RenameLockedFile(string lockedFile)
        {
            _logger.Debug($"Handling locked file `{lockedFile}`.");
            var oldFile = $"{lockedFile}.old";

            if (File.Exists(oldFile))
            {
                _logger.Info($"Found previously renamed file at `{oldFile}`. Deleting the file.");

                try
                {
                    File.Delete(oldFile);
                }
                catch (Exception)
                {
                    var newFileName = Guid.NewGuid().ToString();
                    _logger.Info($"Apparently the old file is also locked. Could be the antivirus. Trying to rename to a unique name ({newFileName}.old).");
                    File.Move(oldFile, Path.Combine(Path.GetDirectoryName(oldFile) ?? string.Empty, $"{newFileName}.old"));
                }
            }

            _logger.Info($"Renaming `{lockedFile}` to `{oldFile}`.");
            File.Move(lockedFile, oldFile);
        }

        /// <summary>
        /// Probes by opening an existing file for writing and closing it at once. A missing file
        /// returns false and an IOException returns true. Any other exception, such as access being
        /// denied, is logged and rethrown.
        /// </summary>
        private bool IsFileLocked(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            FileStream stream = null;

            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Write);
            }
            catch (IOException)
            {
                _logger.Warn($"Waiting for lock in file: {filePath}");
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Exception thrown while checking if file {filePath} was locked.");
                throw;
            }
            finally
            {
                stream?.Close();
            }

            return false;
        }

        #endregion
    }
}
