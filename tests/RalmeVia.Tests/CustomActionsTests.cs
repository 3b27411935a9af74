/*
 * Tests the custom-actions console program end to end: each test writes input files into a
 * temporary folder of its own, runs the program with one action and its arguments, then checks the
 * exit code, the rewritten file or whether an error window appears. xUnit builds a new instance of
 * the class for each test, so the constructor and Dispose make and delete one folder per test and
 * no two tests share files. Values the program reports through its exit code are compared by their
 * low byte only. Some tests also use machine-wide state (loopback ports, LocalMachine registry,
 * machine environment variables).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace RalmeVia.Tests
{
    // Each test runs the exe as the installer and the updater do: an action, then its arguments,
    // paths quoted, on files the test makes in a folder of its own.
    public class CustomActionsTests : IDisposable
    {
        const string Exe = "RalmeVia.CustomActions.Console.exe";

        /// <summary>
        /// Fixture config with port 8090 and the Raven connection at port 8080; the edit tests
        /// check these values get replaced, and the missing-argument test compares the file against
        /// this exact text.
        /// </summary>
        const string ServerConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <appSettings>
    <add key=""port"" value=""8090"" />
  </appSettings>
  <connectionStrings>
    <add name=""Raven"" connectionString=""Url=http://localhost:8080/"" />
  </connectionStrings>
</configuration>";

        /// <summary>
        /// The random name keeps each instance's folder apart, and the space in the prefix puts a
        /// space in every path, so the tests depend on paths being passed quoted.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "RalmeVia Tests " + Path.GetRandomFileName());

        public CustomActionsTests() => Directory.CreateDirectory(dir);

        /// <summary>
        /// Recursive delete also removes any files the program itself left in the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Overwrites any file of that name and returns the full path to hand to the program.
        /// </summary>
        string MakeFile(string name, string content)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void FreePort_skips_a_port_in_use_and_returns_the_next_as_exit_code()
        {
            // The expected result implies the search starts above the given port: from 9000, 9001
            // is held here, so 9002 is expected, compared as 9002 & 0xFF = 42.
            var busy = new TcpListener(IPAddress.Loopback, 9001);
            busy.Start();
            try
            {
                // The process exit code keeps the low 8 bits of the port on Unix.
                Assert.Equal(9002 & 0xFF, Programs.Run(Exe, "FreePort 9000") & 0xFF);
            }
            finally { busy.Stop(); }
        }

        [Fact]
        public void GetAppSettings_returns_the_value_as_exit_code()
        {
            var config = MakeFile("RalmeVia.Server.exe.config", ServerConfig);
            // 8090 & 0xFF is 154, so any port sharing that low byte would also pass.
            Assert.Equal(8090 & 0xFF, Programs.Run(Exe, $@"GetAppSettings ""{config}"" port") & 0xFF);
        }

        [Fact]
        public void EditAppSettings_updates_a_key_and_adds_a_missing_one()
        {
            var config = MakeFile("RalmeVia.Server.exe.config", ServerConfig);
            // The key port already exists and UpdatePort does not; both calls must still exit 0.
            Assert.Equal(0, Programs.Run(Exe, $@"EditAppSettings ""{config}"" port 9123"));
            Assert.Equal(0, Programs.Run(Exe, $@"EditAppSettings ""{config}"" UpdatePort 9124"));
            var text = File.ReadAllText(config);
            Assert.Contains(@"<add key=""port"" value=""9123"" />", text);
            Assert.Contains(@"<add key=""UpdatePort"" value=""9124"" />", text);
        }

        [Fact]
        public void ConnectionString_sets_the_named_connection_string()
        {
            var config = MakeFile("RalmeVia.Server.exe.config", ServerConfig);
            Assert.Equal(0, Programs.Run(Exe, $@"ConnectionString ""{config}"" Raven ""Url=http://localhost:9125/"""));
            var text = File.ReadAllText(config);
            Assert.Contains(@"connectionString=""Url=http://localhost:9125/""", text);
            // The old port being gone shows the entry was replaced, not joined by a second one.
            Assert.DoesNotContain("8080", text);
        }

        [Fact]
        public void StartupPagePorts_puts_the_server_port_into_the_startup_page()
        {
            var page = MakeFile("Startup.html", @"<meta http-equiv=""refresh"" content=""0; url=http://localhost:$$SERVERPORT$$/"">");
            Assert.Equal(0, Programs.Run(Exe, $@"StartupPagePorts ""{page}"" 9126"));
            // Whole-file equality shows the placeholder was the only text changed.
            Assert.Equal(@"<meta http-equiv=""refresh"" content=""0; url=http://localhost:9126/"">", File.ReadAllText(page));
        }

        [Fact]
        public void Variables_Add_and_Remove_succeed_and_Mono_keeps_no_machine_variables()
        {
            // Mono ignores EnvironmentVariableTarget.Machine writes on Unix and reads it as null.
            Assert.Equal(0, Programs.Run(Exe, "Variables Add"));
            Assert.Null(Environment.GetEnvironmentVariable("GOOGLE_API_KEY", EnvironmentVariableTarget.Machine));
            Assert.Equal(0, Programs.Run(Exe, "Variables Remove"));
            Assert.Null(Environment.GetEnvironmentVariable("GOOGLE_API_KEY", EnvironmentVariableTarget.Machine));
        }

        [Fact]
        public void UninstallLicense_posts_the_saved_blob_and_shows_the_failure_unless_Silent()
        {
            // The blob is saved as the licensing code saves it (Mono keeps LocalMachine under
            // /etc/mono/registry), under a name of this run's own.
            var app = "RalmeViaTest" + Guid.NewGuid().ToString("N");
            var blob = Convert.ToBase64String(Encoding.UTF8.GetBytes(@"{""Email"":""test@example.com"",""ProductCode"":""PRPAY"",""LicenseKey"":""TEST""}"));
            // Opened writable so CreateSubKey can open or create the subkey beneath it.
            using (var software = Registry.LocalMachine.OpenSubKey("Software", true))
            using (var suite = software.CreateSubKey("NorraRa Suite"))
                suite.SetValue(app, blob);
            // The licensing URL is fixed (licensing.example): Mono's WebClient sends every request
            // through http_proxy, here a closed loopback port, so the post is refused at once.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            // Port 0 lets the system pick a free port; stopping the listener at once leaves
            // nothing listening there, so the proxy connection is refused.
            var proxy = new Dictionary<string, string> { ["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port };
            closed.Stop();
            try
            {
                // With Silent the failed post must still end in exit code 0.
                Assert.Equal(0, Programs.Run(Exe, $"UninstallLicense {app} Silent", proxy));
                // The same failure without Silent must open a window.
                Assert.True(Programs.ShowsWindow(Exe, $"UninstallLicense {app}", proxy), "no error dialog");
            }
            finally
            {
                // Runs even when an assertion fails, so the saved value never outlives the run.
                using (var suite = Registry.LocalMachine.OpenSubKey(@"Software\NorraRa Suite", true))
                    suite.DeleteValue(app);
                // Drops the keys left empty.
                foreach (var name in new[] { @"Software\NorraRa Suite", "Software" })
                    using (var key = Registry.LocalMachine.OpenSubKey(name))
                        if (key.ValueCount == 0 && key.SubKeyCount == 0)
                            Registry.LocalMachine.DeleteSubKey(name);
            }
        }

        [Fact]
        public void An_unknown_action_does_nothing_and_exits_0()
        {
            // Any extra arguments after an unknown action are ignored too.
            Assert.Equal(0, Programs.Run(Exe, "Bogus 1 2"));
        }

        [Fact]
        public void A_missing_argument_shows_the_error_dialog_and_changes_nothing()
        {
            var config = MakeFile("RalmeVia.Server.exe.config", ServerConfig);
            // The value for port is missing, so the action fails and the dialog is expected.
            Assert.True(Programs.ShowsWindow(Exe, $@"EditAppSettings ""{config}"" port"), "no error dialog");
            // Exact comparison with the fixture shows the file was not rewritten at all.
            Assert.Equal(ServerConfig, File.ReadAllText(config));
        }

        [Fact]
        public void No_arguments_at_all_crash_in_the_error_handler()
        {
            // args[0] throws in the try and again in the catch, so no dialog: Mono's unhandled
            // exception exit code.
            using (var process = Programs.Start(Exe, ""))
            {
                // Reading standard error to the end before waiting keeps the child from blocking
                // on a full pipe.
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(1, process.ExitCode);
                Assert.Contains("Unhandled Exception:", error);
                Assert.Contains("System.IndexOutOfRangeException", error);
            }
        }
    }
}
