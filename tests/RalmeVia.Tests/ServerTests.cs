using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.CSharp;
using Xunit;

namespace RalmeVia.Tests
{
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerWithModule>
    {
    }

    // The server with one small module in Modules/ (PRPay99: database PRPay99, an e-file queue,
    // routes to keep notes and to answer the e-file status task), compiled from source before the
    // start, so the jobs that act per module have one.
    public class ServerWithModule : ServerHost
    {
        const string Source = @"
using System.Linq;
using Nancy;
using Nancy.TinyIoc;
using NLog;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using Raven.Client;
using simplyCQRS;

[assembly: System.Reflection.AssemblyVersion(""1.2.3.4"")]

namespace RalmeVia.Module.PRPay99
{
    public class Config : ModuleConfig
    {
        public Config() : base(""PRPay"", 2099, ""N-PRPay99"", true) { }
        public override string Version { get { return GetType().Assembly.GetName().Version.ToString(); } }
        public override void InitializeLicensing(TinyIoCContainer container) { Bus.Execute(new SetInstallationDateSaga { Application = Name }); }
        public override void SetDependencies(TinyIoCContainer container) { }
        public override void SetRequestDependencies(TinyIoCContainer container) { }
        public override void SetConfigTables(TinyIoCContainer container) { }
        public override void GatherStatistics(TinyIoCContainer container) { }
        public override void RunMigrations(TinyIoCContainer container) { }
        public override void CheckReplicationStatus() { }
    }

    public class Note { public string Id { get; set; } public string Text { get; set; } }

    public class NotesModule : NancyModule
    {
        public NotesModule(IDocumentSession session) : base(""/api/prpay99"")
        {
            Post[""/notes/{text}""] = p => { session.Store(new Note { Text = (string)p.text }); return HttpStatusCode.OK; };
            Get[""/notes""] = _ => Response.AsJson(session.Query<Note>().ToList().Select(n => n.Text).OrderBy(t => t).ToArray());
            Get[""/efilestatus/update""] = _ => { LogManager.GetLogger(""Server"").Info(""PRPay99 e-file status update asked.""); return HttpStatusCode.OK; };
        }
    }
}";

        protected override void AddModules(string modules)
        {
            Compile(Source, Path.Combine(modules, "RalmeVia.Module.PRPay99.dll"), "RalmeVia.Config", "RalmeVia.Licensing", "Nancy", "NLog", "Raven.Client.Lightweight", "simplyCQRS", "Newtonsoft.Json");
        }

        // Compiles C# source against the framework and the named assemblies of the server's folder.
        public void Compile(string source, string output, params string[] assemblies)
        {
            var references = new[] { "System.dll", "System.Core.dll", "Microsoft.CSharp.dll" }.Concat(assemblies.Select(a => Path.Combine(Folder, a + ".dll")));
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(references.ToArray(), output) { GenerateExecutable = output.EndsWith(".exe") }, source);
            if (result.Errors.HasErrors)
                throw new InvalidOperationException(string.Join("\n", result.Errors.Cast<CompilerError>()));
        }
    }

    [Collection("Server")]
    public class ServerTests
    {
        readonly ServerWithModule host;

        public ServerTests(ServerWithModule host) => this.host = host;

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, json);

        [Fact]
        public void Start_serves_on_the_port_after_loading_the_modules_and_setting_up_their_stores()
        {
            var log = host.Log;
            Assert.Contains("Server running at: http://*:" + host.Port, log);
            Assert.Contains("Loading module " + Path.Combine(host.Folder, "Modules", "RalmeVia.Module.PRPay99.dll"), log);
            Assert.Contains("Module PRPay99 1.2.3.4 loaded.", log);
            Assert.Contains("Indexes in RalmeVia created.", log);
            Assert.Contains("Indexes in PRPay99 created.", log);
            Assert.Equal((200, "PRPay " + AssemblyName.GetAssemblyName(Path.Combine(host.Folder, "RalmeVia.Server.Core.dll")).Version + "."), Call("GET", ""));
        }

        [Theory]
        [InlineData("/i")]
        [InlineData("/u")]
        public void Install_and_uninstall_end_at_the_Windows_installer_which_Mono_does_not_implement(string argument)
        {
            using (var process = Programs.Start(host.Exe, argument, host.Folder))
            {
                var errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(1, process.ExitCode);
                Assert.Contains("Unhandled Exception:\nSystem.NotImplementedException", errors.Replace("\r", ""));
            }
        }

        [Fact]
        public void App_lists_the_modules_with_their_licence_and_serves_readme_preferences_and_location()
        {
            var modules = Call("GET", "api/app");
            Assert.Equal(200, modules.Status);
            Assert.Contains(@"{""Category"":""PRPay"",""Module"":""PRPay99"",""Version"":""1.2.3"",""Path"":""prpay99"",""LicenseKey"":null,""UpdateType"":null,""Year"":""2099""}", modules.Body);
            Assert.Equal((200, File.ReadAllText(Path.Combine(host.Folder, "Readme.rtf"))), Call("GET", "api/app/readme/1"));
            Assert.Equal((200, File.ReadAllText(Path.Combine(host.Folder, "Readme_es.rtf"))), Call("GET", "api/app/readme/2"));
            Assert.Contains(@"""UpdateEvery"":60", Call("GET", "api/app/preferences").Body);
            Assert.Equal((200, host.Folder), Call("GET", "api/app/location"));
        }

        [Fact]
        public async Task A_caller_that_is_not_local_reaches_only_the_replication_client_path()
        {
            // The server judges a caller by its address: this machine's own non-loopback one
            // reaches it as another machine's would.
            var address = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
                .First(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
            using (var client = new HttpClient())
            {
                Func<HttpMethod, string, Task<HttpResponseMessage>> remote = (method, path) => client.SendAsync(new HttpRequestMessage(method, "http://" + address + ":" + host.Port + "/" + path)
                {
                    Content = method == HttpMethod.Get ? null : new StringContent(@"{""DBName"":""None""}", Encoding.UTF8, "application/json")
                });
                Assert.Equal(401, (int)(await remote(HttpMethod.Get, "api/app/preferences")).StatusCode);
                Assert.Equal(200, (int)(await remote(HttpMethod.Delete, "api/app/replication/client")).StatusCode);
            }
        }

        [Fact]
        public async Task A_backup_taken_then_restored_gives_the_data_back_and_leaves_the_replication_pairing()
        {
            using (var client = new HttpClient { BaseAddress = new Uri(host.BaseUrl) })
            {
                // PRPay99 paired as the server of another machine: the restore leaves the pairing.
                var pairing = @"{""DBName"":""PRPay99"",""RavenDBServer"":""http://caja2:8080""}";
                Assert.Equal(200, Call("POST", "api/app/replication/client", pairing).Status);
                Assert.Equal(200, Call("POST", "api/prpay99/notes/kept").Status);
                Assert.Equal((200, ""), Call("GET", "api/app/backup/PRPay00"));
                var backup = await client.GetAsync("api/app/backup/PRPay99");
                Assert.Matches(@"^PRPay99_\d+\.\d+\.\d+_\d+\.\d+\.backup$", backup.Content.Headers.ContentDisposition.FileName.Trim('"'));
                var bytes = await backup.Content.ReadAsByteArrayAsync();
                Assert.Equal(200, Call("POST", "api/prpay99/notes/added-after").Status);
                Assert.Equal(@"[""added-after"",""kept""]", Call("GET", "api/prpay99/notes").Body);

                var restored = await client.PostAsync("api/app/restore/PRPay99", new MultipartFormDataContent { { new ByteArrayContent(bytes), "file", "PRPay99.backup" } });
                Assert.Equal(@"{""IsValid"":true}", await restored.Content.ReadAsStringAsync());
                Assert.Equal(@"[""kept""]", Call("GET", "api/prpay99/notes").Body);
                var info = Call("GET", "api/app/backupinfo/PRPay99").Body;
                Assert.Matches(@"""Backups"":\[""[^]]+""\],""Restores"":\[""[^]]+""\]", info);
                Assert.Contains(@"""Url"":""http://caja2:8080""", Programs.Http("GET", host.RavenUrl + "databases/PRPay99/docs?id=Raven/Replication/Destinations").Body);
                Assert.Equal(200, Call("DELETE", "api/app/replication/client", pairing).Status);
            }
        }

        [Fact]
        public async Task Restore_refuses_a_missing_file_and_a_backup_of_another_application()
        {
            using (var client = new HttpClient { BaseAddress = new Uri(host.BaseUrl) })
            {
                var none = await client.PostAsync("api/app/restore/PRPay99", new MultipartFormDataContent { { new StringContent("x"), "field" } });
                Assert.Contains("Please select the backup file before proceeding.", await none.Content.ReadAsStringAsync());
                Assert.Equal(200, Call("POST", "api/prpay99/notes/kept").Status);
                var bytes = await client.GetByteArrayAsync("api/app/backup/PRPay99");
                var other = await client.PostAsync("api/app/restore/PRPay22", new MultipartFormDataContent { { new ByteArrayContent(bytes), "file", "PRPay99.backup" } });
                Assert.Contains(@"""IsValid"":false,""Message"":""This is a backup from another version.", await other.Content.ReadAsStringAsync());

                // A damaged backup (a document without an id) fails in the import: the data is put back.
                var notes = Call("GET", "api/prpay99/notes").Body;
                var (damaged, dump) = (new MemoryStream(), Encoding.UTF8.GetBytes(@"{""Docs"":[{""@metadata"":{""@id"":null}}]}"));
                using (var gzip = new GZipStream(damaged, CompressionMode.Compress, true))
                    gzip.Write(dump, 0, dump.Length);
                var failed = await client.PostAsync("api/app/restore/PRPay99", new MultipartFormDataContent { { new ByteArrayContent(damaged.ToArray()), "file", "PRPay99.backup" } });
                Assert.Contains(@"""IsValid"":false,""Message"":""An internal error", await failed.Content.ReadAsStringAsync());
                Assert.Equal(notes, Call("GET", "api/prpay99/notes").Body);
            }
        }

        [Fact]
        public async Task The_automatic_backup_task_writes_a_backup_file_and_records_it()
        {
            // The service runs it an hour after the start, then hourly.
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalmeVia", "Backups", "PRPay99");
            try
            {
                // A process beside the server (its folder, .exe.config and Modules) that starts as the
                // service does (the Nancy bootstrapper: modules, bus, stores), then runs one pass.
                var exe = Path.Combine(host.Folder, "AutomaticBackupTask.exe");
                host.Compile("class Program { static void Main() { new RalmeVia.Server.Core.Bootstrapper().Initialise(); new RalmeVia.Server.Core.AutomaticBackupTask().Do(); } }", exe, "RalmeVia.Server.Core", "Nancy");
                File.Copy(host.Exe + ".config", exe + ".config");
                using (var process = Programs.Start(exe, "", host.Folder))
                {
                    var output = process.StandardOutput.ReadToEndAsync();
                    var errors = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    Assert.True(process.ExitCode == 0, await output + errors);
                }
                Assert.Single(Directory.GetFiles(folder, "PRPay99_*.backup"));
                Assert.DoesNotContain(@"""LastAutomaticBackup"":null", Call("GET", "api/app/backupinfo/PRPay99").Body);
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                // Backups/ and RalmeVia/ too, once empty.
                foreach (var parent in new[] { Path.GetDirectoryName(folder), Path.GetDirectoryName(Path.GetDirectoryName(folder)) })
                    if (Directory.Exists(parent) && !Directory.EnumerateFileSystemEntries(parent).Any())
                        Directory.Delete(parent);
            }
        }

        [Fact]
        public void Replication_pairs_a_client_with_a_server_and_unpairs_them()
        {
            using (var other = new ServerWithModule())
            {
                var ravenDbUrl = Call("GET", "api/app/replication/ravenDbUrl");
                Assert.Equal(200, ravenDbUrl.Status);
                var ravenUrl = host.RavenUrl.Replace("localhost", Environment.MachineName);
                Assert.Equal(@"{""RavenDBUrl"":""" + ravenUrl + @"""}", ravenDbUrl.Body);
                var pair = @"{""DBName"":""PRPay99"",""IPAddress"":""127.0.0.1"",""Port"":" + other.Port + @",""RavenDBServer"":""" + ravenUrl + @"""}";

                Assert.Equal(ravenDbUrl, Call("POST", "api/app/replication", pair));
                Assert.Contains(@"""Server"":""http://127.0.0.1:" + other.Port + @"/"",""Clients"":[]", Call("GET", "api/app/replication/PRPay99").Body);
                Assert.Contains(@"""Server"":null,""Clients"":[""" + ravenUrl + @"""]", Programs.Http("GET", other.BaseUrl + "api/app/replication/PRPay99").Body);
                Assert.Equal((400, @"[""This machine already has a configured server.""]"), Call("POST", "api/app/replication", pair));

                Assert.Equal(200, Call("DELETE", "api/app/replication", @"{""DBName"":""PRPay99"",""RavenDBServer"":""" + ravenUrl + @"""}").Status);
                Assert.Contains(@"""Server"":null,""Clients"":[]", Call("GET", "api/app/replication/PRPay99").Body);
                Assert.Contains(@"""Server"":null,""Clients"":[]", Programs.Http("GET", other.BaseUrl + "api/app/replication/PRPay99").Body);
            }
        }

        [Fact]
        public void Audit_answers_Ok_and_logs_that_Mono_has_no_WMI_to_find_the_desktop_user()
        {
            Assert.Equal((200, @"{""Result"":""Ok""}"), Call("POST", "api/app/audit/PRPay99?message=Audited%20by%20a%20test"));
            Assert.True(host.WaitForLog("Exception was thrown while trying to audit the following message: Audited by a test. System.NotImplementedException", 10000), host.Log);
        }

        [Fact]
        public void Licence_validation_runs_after_the_start_and_leaves_the_licence_in_Demo()
        {
            // In Demo the handler only checks the demo's age (3 days); only a Licensed licence is
            // sent to the cloud (BrataLorUrl), and none can become Licensed here.
            Assert.True(host.WaitForLog("Validate license task running.", 30000), host.Log);
            Assert.True(host.WaitForLog("Validating license: PRPay99 N-PRPay99", 30000), host.Log);
            Assert.True(host.WaitForLog("License status: N-PRPay99 Demo", 30000), host.Log);
        }

        [Fact]
        public void The_efile_status_task_asks_each_module_with_an_efile_queue_for_an_update()
        {
            // Its first pass comes a minute after the start.
            Assert.True(host.WaitForLog("Updating eFile Status task running.", 120000), host.Log);
            Assert.True(host.WaitForLog("PRPay99 e-file status update asked.", 30000), host.Log);
        }

        [Fact]
        public void The_updater_update_task_finds_the_updater_of_the_same_version_and_leaves_it()
        {
            var version = FileVersionInfo.GetVersionInfo(host.Exe).FileVersion;
            Assert.Equal(version, FileVersionInfo.GetVersionInfo(Path.Combine(host.Folder, "Updater", "RalmeVia.Updater.exe")).FileVersion);
            Assert.Contains("RalmeVia Server " + version, host.Log);
            Assert.Contains("Updater version is " + version, host.Log);
            Assert.DoesNotContain("Stopping Updater Service", host.Log);
        }

        // An updater of another file version is replaced from LatestUpdater.zip, beside the server in
        // its build output; the task then starts the updater service through ServiceController (Refresh,
        // Start), which Mono does not implement, so the start ends there.
        [Fact]
        public void The_updater_update_task_replaces_an_updater_of_another_version_from_LatestUpdater_zip()
        {
            var folder = Programs.CopyOutput("RalmeVia.Server");
            try
            {
                File.Copy(host.Exe + ".config", Path.Combine(folder, "RalmeVia.Server.exe.config"), true);
                var updater = Path.Combine(folder, "Updater", "RalmeVia.Updater.exe");
                host.Compile(@"[assembly: System.Reflection.AssemblyFileVersion(""0.0.0.1"")] class Program { static void Main() { } }", updater);
                using (var process = Programs.Start(Path.Combine(folder, "RalmeVia.Server.exe"), "/c", folder))
                {
                    var output = process.StandardOutput.ReadToEndAsync();
                    var errors = process.StandardError.ReadToEndAsync();
                    Assert.True(process.WaitForExit(60000));
                    Assert.Equal(1, process.ExitCode);
                    Assert.Contains("Unhandled Exception:\nSystem.NotImplementedException", errors.Result.Replace("\r", ""));
                }
                Assert.Contains("Updater version is 0.0.0.1", File.ReadAllText(Path.Combine(folder, "Logs", "server.log")));
                var built = Programs.OutputOf("RalmeVia.Updater");
                foreach (var file in new[] { "*.exe", "*.dll", "*.pdb" }.SelectMany(pattern => Directory.GetFiles(built, pattern)))
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(folder, "Updater", Path.GetFileName(file))));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void The_console_stop_ends_the_server_with_exit_code_0()
        {
            // Closing the input stops it once the licence loop, done with its first pass, waits with
            // the token.
            var server = new ServerWithModule();
            try
            {
                Assert.True(server.WaitForLog("Done with N-PRPay99 license check.", 30000), server.Log);
            }
            finally
            {
                server.Dispose();
            }
            Assert.True(server.ExitCode == 0, server.Output);
        }
    }
}
