using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalmeVia.Updater.Entities;
using RalmeVia.Updater.Processes;
using Xunit;

namespace RalmeVia.Tests
{
    // Each test starts the updater as it starts (`RalmeVia.Updater.exe /c`, from a copy of its build
    // output whose .exe.config points at free loopback ports) beside the Command Center stand-in,
    // which serves a versions folder of the test's own, and calls the updater's routes. The server
    // (ServerHost, one for the class) answers the updater's calls to it.
    public class UpdaterTests : IDisposable, IClassFixture<ServerHost>
    {
        internal const string ApiKey = "updater-tests-key";

        readonly string dir = Path.Combine(Path.GetTempPath(), "RalmeVia Tests " + Path.GetRandomFileName());
        readonly string updaterDir = Programs.CopyOutput("RalmeVia.Updater");
        readonly StringBuilder output = new StringBuilder();
        readonly ServerHost server;
        readonly Process commandCenter;
        Process updater;
        readonly int commandCenterPort = Programs.FreePort();
        readonly int port = Programs.FreePort();

        string Versions => Path.Combine(dir, "versions");
        string Url => "http://localhost:" + port;
        string CommandCenterUrl => "http://localhost:" + commandCenterPort;

        public UpdaterTests(ServerHost server)
        {
            this.server = server;
            try
            {
                Directory.CreateDirectory(Versions);
                commandCenter = Programs.Serve("CommandCenter.exe", $"{commandCenterPort} \"{Versions}\" {ApiKey}", commandCenterPort, output);
                StartUpdater(server.Port);
            }
            catch (Exception)
            {
                // xunit does not dispose a test class whose constructor failed.
                Dispose();
                throw;
            }
        }

        void StartUpdater(int serverPort)
        {
            Programs.SetAppSettings(Path.Combine(updaterDir, "RalmeVia.Updater.exe.config"), new Dictionary<string, string>
            {
                ["port"] = port.ToString(),
                ["ServerPort"] = serverPort.ToString(),
                ["CommandCenter"] = CommandCenterUrl,
                ["CommandCenterApiKey"] = ApiKey
            });
            updater = Programs.Serve(Path.Combine(updaterDir, "RalmeVia.Updater.exe"), "/c", port, output, UpdaterEnvironment(dir));
        }

        // The updater's environment: paths as Windows writes them, and the install's work folder
        // (Path.GetTempPath) in the test's folder.
        internal static Dictionary<string, string> UpdaterEnvironment(string testFolder)
        {
            return new Dictionary<string, string> { ["MONO_IOMAP"] = "all", ["TMPDIR"] = testFolder };
        }

        // Lays the server's folder out as an installation for the install: the custom actions
        // console beside the server (it reads and writes the configs), RavenDB's config with its
        // port, and the launcher's config.
        internal static void LayOutInstallation(string serverFolder)
        {
            foreach (var file in Directory.GetFiles(Programs.OutputOf("RalmeVia.CustomActions.Console")))
                File.Copy(file, Path.Combine(serverFolder, Path.GetFileName(file)), true);
            Directory.CreateDirectory(Path.Combine(serverFolder, "RavenDB"));
            File.WriteAllText(Path.Combine(serverFolder, "RavenDB", "Raven.Server.exe.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n    <add key=\"Raven/Port\" value=\"8080\" />\n  </appSettings>\n</configuration>\n");
            // The updater names the folder both RavenDB and RavenDb; file names are case-sensitive here.
            if (Environment.OSVersion.Platform == PlatformID.Unix && !Directory.Exists(Path.Combine(serverFolder, "RavenDb")))
                using (var ln = System.Diagnostics.Process.Start("ln", "-s RavenDB \"" + Path.Combine(serverFolder, "RavenDb") + "\""))
                    ln.WaitForExit();
            Directory.CreateDirectory(Path.Combine(serverFolder, "Launcher"));
            File.Copy(Path.Combine(Programs.OutputOf("RalmeVia.Launcher"), "PRPayLauncher.exe.config"), Path.Combine(serverFolder, "Launcher", "PRPayLauncher.exe.config"), true);
        }

        // The bundled browser's folder (%ProgramData%\Chromium, /usr/share/Chromium under Mono),
        // which the install copies aside first.
        internal static string Chromium => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Chromium");

        static readonly object chromiumLock = new object();

        // Runs an install with the bundled browser's folder laid out as the installer leaves it,
        // removing it afterwards when it was not there before.
        internal static void WithChromium(Action install)
        {
            lock (chromiumLock)
            {
                var made = !Directory.Exists(Chromium);
                Directory.CreateDirectory(Chromium);
                try { install(); }
                finally { if (made) Directory.Delete(Chromium, true); }
            }
        }

        public void Dispose()
        {
            foreach (var process in new[] { updater, commandCenter }.Where(p => p != null))
                Programs.Stop(process);
            foreach (var folder in new[] { updaterDir, dir }.Where(Directory.Exists))
                Directory.Delete(folder, true);
        }

        // Publishes a version on the Command Center stand-in: versions/<version>/prpay.patch, a patch
        // made as the updater reads it (one zip entry "update" holding the Update JSON, each file's
        // data the base64 of its zipped bytes): it adds the version's notes file and deletes the
        // previous version's.
        internal static byte[] Publish(string versionsFolder, string from, string to)
        {
            var update = new Update { FromVersion = from, ToVersion = to };
            update.Changes.Add(new FileChange
            {
                File = "Modules/notes-" + to + ".txt",
                Change = ChangeType.Added,
                Data = Convert.ToBase64String(CompressFileProcess.Compress(Encoding.UTF8.GetBytes("Version " + to)))
            });
            update.Changes.Add(new FileChange { File = "Modules/notes-" + from + ".txt", Change = ChangeType.Deleted });
            var patch = CompressFileProcess.Compress(Encoding.Default.GetBytes(JsonConvert.SerializeObject(update)));
            Directory.CreateDirectory(Path.Combine(versionsFolder, to));
            File.WriteAllBytes(Path.Combine(versionsFolder, to, "prpay.patch"), patch);
            return patch;
        }

        // The UpdateUrl the stand-in gives for a published version.
        internal static string UpdateUrl(string commandCenterUrl, string from, string to)
        {
            var (status, body) = Programs.Http("POST", commandCenterUrl + "/api/v2/checkIfUpdateReady",
                JsonConvert.SerializeObject(new { Application = "PRPay", VersionFrom = from, VersionTo = to }),
                new Dictionary<string, string> { ["Authorization"] = ApiKey });
            Assert.Equal(200, status);
            var answer = JObject.Parse(body);
            Assert.Equal("Ready", (string)answer["Status"]);
            return (string)answer["UpdateUrl"];
        }

        JObject Call(string method, string path, object body = null)
        {
            var (status, text) = Programs.Http(method, Url + path, body == null ? "" : JsonConvert.SerializeObject(body));
            Assert.True(status == 200, $"{method} {path}: {status} {text}\n{Output}");
            return JObject.Parse(text);
        }

        string Output
        {
            get { lock (output) return output.ToString(); }
        }

        static string[] Messages(JObject outcome) => outcome["Messages"].Select(m => (string)m).ToArray();

        // Progress is reported through Progress<int>, on the thread pool: waits for the value to settle.
        int Progress(string path, int expected)
        {
            var watch = Stopwatch.StartNew();
            int progress;
            while ((progress = (int)Call("GET", path)["progress"]) != expected && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(100);
            return progress;
        }

        // The server lists its modules with their licence and version (GET /api/app/); the check asks
        // the Command Center for the latest version and, when it differs from the first module's (the
        // one module, with a demo licence), whether its patch is ready.
        [Fact]
        public void Check_compares_the_server_version_with_the_latest_published()
        {
            var modules = JObject.Parse(Programs.Http("GET", server.BaseUrl + "api/app/").Body)["Modules"];
            var version = (string)modules.First()["Version"];
            Publish(Versions, "0.0.0", version);
            var same = Call("POST", "/update/check");
            Assert.True((bool)same["Success"], string.Join(" ", Messages(same)));
            Assert.Equal(UpdateStatus.SameVersion, same["Value"]["Status"].ToObject<UpdateStatus>());
            Assert.Equal(version, (string)same["Value"]["VersionFrom"]);
            var newer = new Version(new Version(version).Major + 1, 0, 0).ToString();
            Publish(Versions, version, newer);
            var ready = Call("POST", "/update/check");
            Assert.True((bool)ready["Success"], string.Join(" ", Messages(ready)));
            Assert.Equal(UpdateStatus.Ready, ready["Value"]["Status"].ToObject<UpdateStatus>());
            Assert.Equal(newer, (string)ready["Value"]["VersionTo"]);
            Assert.Equal(UpdateUrl(CommandCenterUrl, version, newer), (string)ready["Value"]["UpdateUrl"]);
        }

        [Fact]
        public void Check_with_the_server_down_fails_with_the_connection_error()
        {
            Programs.Stop(updater);
            StartUpdater(Programs.FreePort());
            var outcome = Call("POST", "/update/check");
            Assert.True((bool)outcome["Failure"]);
            Assert.Equal(new[] { "Error: ConnectFailure (Connection refused)" }, Messages(outcome));
        }

        [Fact]
        public void Download_fetches_the_patch_at_the_UpdateUrl_and_reports_100()
        {
            var patch = Publish(Versions, "1.0.0", "2.0.0");
            var outcome = Call("POST", "/update/download", new { DownloadUrl = UpdateUrl(CommandCenterUrl, "1.0.0", "2.0.0") });
            Assert.True((bool)outcome["Success"], string.Join(" ", Messages(outcome)));
            Assert.Equal(100, Progress("/update/downloadProgress", 100));
            Assert.Equal(patch, File.ReadAllBytes(Path.Combine(updaterDir, "prpay.patch")));
        }

        [Fact]
        public void Download_of_an_unpublished_patch_fails_with_404()
        {
            var outcome = Call("POST", "/update/download", new { DownloadUrl = CommandCenterUrl + "/patches/9.9.9/prpay.patch" });
            Assert.True((bool)outcome["Failure"]);
            Assert.Equal(new[] { "An error ocurred while trying to download the update.", "The remote server returned an error: (404) Not Found." }, Messages(outcome));
        }

        [Fact]
        public void Install_without_a_patch_fails()
        {
            var outcome = Call("POST", "/update/install");
            Assert.Equal(new[] { "Unable to find update file." }, Messages(outcome));
            Assert.Equal(0, Progress("/update/installProgress", 0));
        }

        // The patch is read and parsed, the server root comes from the server (GET api/app/location),
        // RavenDB's port is read through the custom actions, the server's files are copied to the work
        // folder, the services' stop fails (no Service Control Manager) and is passed over; then the
        // changes are applied and moved into the server's folder (a deleted file gone from both) and
        // its configs rewritten.
        [Fact]
        public void Install_applies_the_downloaded_patch_to_the_server_folder()
        {
            LayOutInstallation(server.Folder);
            var deleted = Path.Combine(server.Folder, "Modules", "notes-1.0.0.txt");
            File.WriteAllText(deleted, "Version 1.0.0");
            Publish(Versions, "1.0.0", "2.0.0");
            Assert.True((bool)Call("POST", "/update/download", new { DownloadUrl = UpdateUrl(CommandCenterUrl, "1.0.0", "2.0.0") })["Success"]);
            WithChromium(() => Assert.Empty(Messages(Call("POST", "/update/install"))));
            Assert.Equal(100, Progress("/update/installProgress", 100));
            // The custom actions' exit code keeps the low 8 bits of RavenDB's port on Unix.
            Assert.Contains("INFO RavenDB port is " + (8080 & 0xFF) + ".", Output);
            Assert.Equal("Version 2.0.0", File.ReadAllText(Path.Combine(server.Folder, "Modules", "notes-2.0.0.txt")));
            Assert.False(File.Exists(deleted));
        }

        // Mono's ServiceController throws NotImplementedException for the service's status: start
        // fails with it; stop catches it and falls back to killing the service's processes by name
        // (none runs: Mono names managed processes mono-sgen), so it succeeds; restart is stop then
        // start.
        [Fact]
        public void Service_commands_reach_the_Windows_service_calls()
        {
            foreach (var (service, name) in new[] { ("prpay", "RalmeVia Server"), ("raven", "RavenDB") })
            {
                var notImplemented = new[] { $"Exception thrown while starting service `{name}`.", "The method or operation is not implemented." };
                var start = Call("GET", $"/service/{service}/start");
                Assert.True((bool)start["Failure"]);
                Assert.Equal(notImplemented, Messages(start));
                var stop = Call("GET", $"/service/{service}/stop");
                Assert.True((bool)stop["Success"]);
                Assert.Empty(Messages(stop));
                var restart = Call("GET", $"/service/{service}/restart");
                Assert.True((bool)restart["Failure"]);
                Assert.Equal(notImplemented, Messages(restart));
            }
        }

        [Fact]
        public void Killbrowsers_succeeds_with_no_browser_open()
        {
            var outcome = Call("POST", "/app/killbrowsers");
            Assert.True((bool)outcome["Success"]);
        }

        // The service installer (ManagedInstallerClass.InstallHelper) is not implemented by Mono.
        [Theory]
        [InlineData("/i")]
        [InlineData("/u")]
        public void Install_and_uninstall_switches_reach_the_installer_call(string command)
        {
            using (var process = Programs.Start(Path.Combine(updaterDir, "RalmeVia.Updater.exe"), command))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(1, process.ExitCode);
                Assert.Contains("System.NotImplementedException", error);
            }
        }
    }
}
