/*
 * Runs the launcher executable end to end against real processes and checks its exit code and
 * printed lines for each command. Each test instance copies the launcher and updater build outputs
 * into temporary folders and rewrites their .exe.config app settings to use fresh free ports. It
 * starts the Command Center process and the updater, then Launch runs the launcher once per
 * command. The constructor's order matters: the versions folder and Command Center exist before
 * the updater config names them, and that config is written before the updater starts. Dispose
 * stops both processes before deleting the copied folders and the test folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // Each test runs PRPayLauncher.exe as a user does, from a copy of its build output whose
    // .exe.config points at the updater, itself started as it starts (`/c`, from a copy of its
    // output) beside the Command Center stand-in serving a versions folder of the test's own, and
    // the server (ServerHost, one for the class).
    public class LauncherTests : IDisposable, IClassFixture<ServerHost>
    {
        /// <summary>
        /// Unique per test instance, since xunit creates a new class instance for each test. The
        /// space in the name means any path built on it must be quoted on a command line, as the
        /// versions folder is for the Command Center.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "RalmeVia Tests " + Path.GetRandomFileName());
        /// <summary>
        /// Each instance works on its own copy of the build output, so the config rewritten below
        /// never touches the shared build folder; both copies are deleted in Dispose.
        /// </summary>
        readonly string updaterDir = Programs.CopyOutput("RalmeVia.Updater");
        readonly string launcherDir = Programs.CopyOutput("RalmeVia.Launcher");
        /// <summary>
        /// Collects what both served processes write; it is handed to both Serve calls.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();
        readonly ServerHost server;
        readonly Process commandCenter;
        readonly Process updater;
        /// <summary>
        /// Free ports are chosen in the field initializers, before the constructor body starts any
        /// process that binds them.
        /// </summary>
        readonly int commandCenterPort = Programs.FreePort();
        readonly int updaterPort = Programs.FreePort();

        string Versions => Path.Combine(dir, "versions");
        string CommandCenterUrl => "http://localhost:" + commandCenterPort;

        public LauncherTests(ServerHost server)
        {
            this.server = server;
            try
            {
                Directory.CreateDirectory(Versions);
                // Started before the updater, whose config names its URL. The versions path is
                // quoted because the test folder's name contains a space.
                commandCenter = Programs.Serve("CommandCenter.exe", $"{commandCenterPort} \"{Versions}\" {UpdaterTests.ApiKey}", commandCenterPort, output);
                // The updater reads these settings from its .exe.config when it starts, so they
                // must be written before it is served.
                Programs.SetAppSettings(Path.Combine(updaterDir, "RalmeVia.Updater.exe.config"), new Dictionary<string, string>
                {
                    ["port"] = updaterPort.ToString(),
                    ["ServerPort"] = server.Port.ToString(),
                    ["CommandCenter"] = CommandCenterUrl,
                    ["CommandCenterApiKey"] = UpdaterTests.ApiKey
                });
                // Runs with /c and an environment built from the test folder, serving on
                // updaterPort.
                updater = Programs.Serve(Path.Combine(updaterDir, "RalmeVia.Updater.exe"), "/c", updaterPort, output, UpdaterTests.UpdaterEnvironment(dir));
                // Points the launcher at the shared server and at this instance's updater; the
                // launcher itself is started per command by Launch.
                Programs.SetAppSettings(Path.Combine(launcherDir, "PRPayLauncher.exe.config"), new Dictionary<string, string>
                {
                    ["PRPayPort"] = server.Port.ToString(),
                    ["UpdaterPort"] = updaterPort.ToString()
                });
            }
            catch (Exception)
            {
                // xunit does not dispose a test class whose constructor failed.
                Dispose();
                // Rethrows the original exception after the partial cleanup, so xunit reports the
                // real cause.
                throw;
            }
        }

        /// <summary>
        /// Processes are stopped before the folders are deleted, since the updater runs from
        /// updaterDir. The null and Directory.Exists filters cover a constructor that failed before
        /// assigning every field.
        /// </summary>
        public void Dispose()
        {
            foreach (var process in new[] { updater, commandCenter }.Where(p => p != null))
                Programs.Stop(process);
            foreach (var folder in new[] { launcherDir, updaterDir, dir }.Where(Directory.Exists))
                Directory.Delete(folder, true);
        }

        // Runs the launcher with a command line; returns its exit code and the lines it printed.
        (int Code, string[] Lines) Launch(string arguments)
        {
            // The working directory is the copied output folder, and LANG asks the child for a
            // UTF-8 locale, matching the decoding below.
            using (var process = Programs.Start(Path.Combine(launcherDir, "PRPayLauncher.exe"), arguments, launcherDir,
                new Dictionary<string, string> { ["LANG"] = "C.UTF-8" }))
            {
                // Decoded explicitly as UTF-8 from the raw stream, so accented Spanish output such
                // as español compares exactly whatever the test process's default encoding. Both
                // streams are read to their end before waiting for exit.
                var printed = new StreamReader(process.StandardOutput.BaseStream, Encoding.UTF8).ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                // Two-minute limit; the failure message names the command line that did not
                // finish.
                Assert.True(process.WaitForExit(120000), arguments);
                // Anything written to standard error fails the test and shows that text.
                Assert.True(error == "", error);
                // Split on the platform newline with empty entries dropped, so a trailing newline
                // adds no empty last line and a silent run gives an empty array.
                return (process.ExitCode, printed.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>
        /// Checks the printed lines before the exit code, so a failure shows what the launcher
        /// actually said.
        /// </summary>
        void Expect(string arguments, int code, params string[] lines)
        {
            var (actualCode, actualLines) = Launch(arguments);
            Assert.Equal(lines, actualLines);
            Assert.Equal(code, actualCode);
        }

        // Chrome is looked up in the registry (Mono's holds no entry), then the bundled browser under
        // %ProgramData% (/usr/share on Mono) is started: it is not there, and the launcher prints the
        // command line it tried.
        [Theory]
        [InlineData("")]
        [InlineData("prpay22")]
        public void App_window_is_started_with_the_bundled_browser_on_the_server_page(string app)
        {
            var (code, lines) = Launch(app);
            var browser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Chromium\App\Chromium\32\prpaybrowser.exe");
            // Exit code 1 with a single line is how the launcher reports the browser process
            // failing to start.
            Assert.Equal(1, code);
            Assert.Single(lines);
            Assert.StartsWith("Unable to open the app window: ", lines[0]);
            Assert.Contains($"ApplicationName='{browser}'", lines[0]);
            Assert.Contains($" --no-first-run --bwsi --no-gpu --app=http://localhost:{server.Port}/{app}'", lines[0]);
        }

        // The updater answers as UpdaterTests reads; starting prpay then checks the service itself
        // with ServiceController, whose status Mono does not implement.
        [Fact]
        public void Service_commands_go_through_the_updater()
        {
            // The default message of NotImplementedException, which surfaces in every failing case
            // below.
            const string notImplemented = "The method or operation is not implemented.";
            // Start of prpay reports a plain command failure, while the restarts and the raven
            // start wrap the same message with the underlying service name. Both stops succeed
            // with exit code 0.
            Expect("service prpay start", 1, "The command failed: " + notImplemented);
            Expect("service prpay stop", 0, "Service `prpay` stopped.");
            Expect("service prpay restart", 1, "Unable to restart service `prpay`: Exception thrown while starting service `RalmeVia Server`. " + notImplemented);
            Expect("service raven start", 1, "Unable to start service `raven`: Exception thrown while starting service `RavenDB`. " + notImplemented);
            Expect("service raven stop", 0, "Service `raven` stopped.");
            Expect("service raven restart", 1, "Unable to restart service `raven`: Exception thrown while starting service `RavenDB`. " + notImplemented);
        }

        [Fact]
        public void Update_check_compares_the_server_version_with_the_latest_published()
        {
            var modules = JObject.Parse(Programs.Http("GET", server.BaseUrl + "api/app/").Body)["Modules"];
            var version = (string)modules.First()["Version"];
            // Publishing from 0.0.0 to the current version makes the server's own version the
            // latest, so the check reports up to date.
            UpdaterTests.Publish(Versions, "0.0.0", version);
            Expect("update check", 0, $"PRPay is up to date (version {version}).");
            // The next major version, so 1.4.2 becomes 2.0.0, which is always newer than the
            // server's. It is then published from the current version, and the check prints its
            // download URL.
            var newer = new Version(new Version(version).Major + 1, 0, 0).ToString();
            UpdaterTests.Publish(Versions, version, newer);
            Expect("update check", 0, $"An update from version {version} to {newer} is ready: {UpdaterTests.UpdateUrl(CommandCenterUrl, version, newer)}");
        }

        [Fact]
        public void Update_download_then_install_applies_the_patch()
        {
            // Gives the server folder the layout the patch applies to; 1.0.0 to 2.0.0 is the
            // published update that the download URL names.
            UpdaterTests.LayOutInstallation(server.Folder);
            UpdaterTests.Publish(Versions, "1.0.0", "2.0.0");
            var url = UpdaterTests.UpdateUrl(CommandCenterUrl, "1.0.0", "2.0.0");
            Expect("update download " + url, 0, "Update downloaded.");
            // The downloaded patch lands in the updater's own copied folder, not in the test
            // folder.
            Assert.True(File.Exists(Path.Combine(updaterDir, "prpay.patch")));
            // The install runs inside UpdaterTests.WithChromium; the new notes file under the
            // server's Modules folder shows the patch was applied.
            UpdaterTests.WithChromium(() => Expect("update install", 0, "Update installed."));
            Assert.True(File.Exists(Path.Combine(server.Folder, "Modules", "notes-2.0.0.txt")));
        }

        [Fact]
        public void Browsers_close_succeeds_with_no_browser_open()
        {
            // Closing with no window open still exits 0 with the success line.
            Expect("browsers close", 0, "App windows closed.");
        }

        [Fact]
        public void Browsers_close_with_the_updater_down_fails()
        {
            // With the updater stopped, the launcher's call fails; Dispose still calls Stop on
            // this process afterwards.
            Programs.Stop(updater);
            var (code, lines) = Launch("browsers close");
            Assert.Equal(1, code);
            Assert.StartsWith("Unable to close the app windows: ", Assert.Single(lines));
        }

        [Fact]
        public void Locale_switches_the_printed_strings_to_Spanish()
        {
            // Each run prints the language line first, then the command's own output in that
            // language; the last call switches back to English.
            Expect("locale es", 0, "Idioma: español.");
            Expect("locale es service raven stop", 0, "Idioma: español.", "Servicio `raven` detenido.");
            Expect("locale en service raven stop", 0, "Language: English.", "Service `raven` stopped.");
        }

        [Fact]
        public void An_unknown_command_prints_the_usage()
        {
            // An unknown service name exits with code 2 and a single usage line.
            var (code, lines) = Launch("service mail start");
            Assert.Equal(2, code);
            Assert.StartsWith("Usage: PRPayLauncher.exe ", Assert.Single(lines));
        }
    }
}
