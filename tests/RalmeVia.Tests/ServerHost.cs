using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace RalmeVia.Tests
{
    // The server as it starts: `mono RalmeVia.Server.exe /c` from a copy of its build output in a
    // temporary folder, whose .exe.config points at a RavenDB server stand-in (its own data folder)
    // and a vendor cloud stand-in, each on a free loopback port. Use it as a collection fixture
    // (one start per collection: [CollectionDefinition("X")] class XCollection : ICollectionFixture<ServerHost>),
    // or subclass it to put modules in Modules/ before the start. Dispose ends the three programs
    // and deletes the temporary folders.
    public class ServerHost : IDisposable
    {
        readonly Process raven, cloud, server;
        readonly StringBuilder output = new StringBuilder();

        // The server's folder (the copy), its port, and the stand-ins' URLs and folders.
        public string Folder { get; }
        public int Port { get; }
        public string BaseUrl => "http://localhost:" + Port + "/";
        public string RavenUrl { get; }
        public string CloudUrl { get; }
        public string RavenData { get; }
        public string CloudData { get; }
        public string Exe => Path.Combine(Folder, "RalmeVia.Server.exe");
        // The server's exit code once Dispose has closed its input (null if it did not end then).
        public int? ExitCode { get; private set; }

        public ServerHost()
        {
            var data = Path.Combine(Path.GetTempPath(), "RalmeVia Tests " + Path.GetRandomFileName());
            try
            {
                Directory.CreateDirectory(data);
                RavenData = Path.Combine(data, "raven");
                CloudData = Path.Combine(data, "cloud");
                var ravenPort = Programs.FreePort();
                RavenUrl = "http://localhost:" + ravenPort + "/";
                raven = Programs.Serve(Path.Combine(Programs.OutputOf("stubs/Raven.Server"), "Raven.Server.exe"), ravenPort + " \"" + RavenData + "\"", ravenPort, output);
                var cloudPort = Programs.FreePort();
                CloudUrl = "http://localhost:" + cloudPort + "/";
                cloud = Programs.Serve(Path.Combine(Programs.OutputOf("stubs/BrataLorServer"), "BrataLorServer.exe"), cloudPort + " \"" + CloudData + "\"", cloudPort, output);

                Folder = Programs.CopyOutput("RalmeVia.Server");
                Directory.Move(Folder, Path.Combine(data, "server"));
                Folder = Path.Combine(data, "server");
                // A log left in the build output by a run there is not this server's.
                if (Directory.Exists(Path.Combine(Folder, "Logs")))
                    Directory.Delete(Path.Combine(Folder, "Logs"), true);
                Port = Programs.FreePort();
                var config = Exe + ".config";
                Programs.SetAppSettings(config, new Dictionary<string, string> { ["port"] = Port.ToString(), ["BrataLorUrl"] = CloudUrl });
                var xml = XDocument.Load(config);
                xml.Root.Element("connectionStrings").Elements("add").Single(e => (string)e.Attribute("name") == "Raven").SetAttributeValue("connectionString", "Url=" + RavenUrl);
                xml.Save(config);
                // The build makes an empty Modules folder, which the copy of its files leaves out.
                AddModules(Directory.CreateDirectory(Path.Combine(Folder, "Modules")).FullName);

                server = Programs.Serve(Exe, "/c", Port, output, timeoutMs: 120000);
            }
            catch (Exception)
            {
                // xunit does not dispose a fixture whose constructor failed.
                foreach (var process in new[] { cloud, raven }.Where(p => p != null))
                    Programs.Stop(process);
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                throw;
            }
        }

        // Puts module files into the server's Modules folder before it starts.
        protected virtual void AddModules(string modules)
        {
        }

        // What the three programs printed so far.
        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        // The server's log file (NLog.config: Logs/server.log beside the exe), read while it writes.
        public string Log
        {
            get
            {
                var file = Path.Combine(Folder, "Logs", "server.log");
                if (!File.Exists(file))
                    return string.Empty;
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }

        // Waits until the log holds the text (the background tasks write as they run).
        public bool WaitForLog(string text, int timeoutMs)
        {
            var watch = Stopwatch.StartNew();
            while (!Log.Contains(text))
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    return false;
                Thread.Sleep(500);
            }
            return true;
        }

        public void Dispose()
        {
            // Closing its input ends the console server's Console.Read, so it shuts down as /c does.
            try
            {
                server.StandardInput.Close();
                server.WaitForExit(10000);
                ExitCode = server.ExitCode;
            }
            catch (InvalidOperationException)
            {
            }
            foreach (var process in new[] { server, cloud, raven })
                Programs.Stop(process);
            Directory.Delete(Path.GetDirectoryName(Folder), true);
        }
    }
}
