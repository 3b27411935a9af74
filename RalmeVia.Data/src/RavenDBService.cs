/*
 * Stops and restarts a local RavenDB server, which may run either as a user process or as the
 * RavenDB Windows service. Stop records in _processFilename how the server ran, and Start reads
 * that value to relaunch the same executable or to start the service, so Stop must be called
 * first. Start then polls the server's URL until it answers.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using Raven.Abstractions.Data;

namespace RalmeVia.Data
{
    public static class RavenDBService
    {
        const string _serviceName = "RavenDB";
        const string _processName = "Raven.Server";
        /// <summary>
        /// Full path of the killed server executable, or empty when the service was stopped
        /// instead.
        /// </summary>
        static string _processFilename;

        public static void Stop()
        {
            var process = GetProcess();

            if (process != null)
            {
                // The path is read before Kill, while the process is still running.
                _processFilename = process.MainModule.FileName;
                process.Kill();
                process.WaitForExit();
            }
            else
            {
                if (ExistsService())
                {
                    _processFilename = string.Empty;
                    var service = new ServiceController(_serviceName);
                    if (service.Status == ServiceControllerStatus.Running)
                        service.Stop();
                    try
                    {
                        // If the service has not stopped within 30 seconds, every process named
                        // Raven.Server is killed instead.
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                    catch (System.ServiceProcess.TimeoutException)
                    {
                        Process[] processes = Process.GetProcessesByName(_processName);
                        if (processes.Length > 0)
                        {
                            foreach (Process processObject in processes)
                            {
                                processObject.Kill();
                            }
                        }
                    }
                }
            }
        }

        public static void Start()
        {
            if (!string.IsNullOrEmpty(_processFilename))
            {
                Process.Start(_processFilename);
            }
            else
            {
                if (ExistsService())
                {
                    var svc = new ServiceController(_serviceName);
                    try
                    {
                        if (svc.Status == ServiceControllerStatus.Stopped)
                            svc.Start();
                    }
                    catch (Win32Exception) { }

                    // This wait has no timeout and lasts until the service reports Running. A
                    // Win32Exception from Start above is ignored so that the wait still happens.
                    svc.WaitForStatus(ServiceControllerStatus.Running);
                }
            }

            WaitUntilRavenDbIsAvailable();
        }

        static void WaitUntilRavenDbIsAvailable()
        {
            // The server URL comes from the connection string named Raven in the application
            // configuration.
            var connection = ConnectionStringParser<RavenConnectionStringOptions>.FromConnectionStringName("Raven");
            connection.Parse();

            while (true)
            {
                try
                {
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(connection.ConnectionStringOptions.Url);
                    httpWebRequest.Method = "GET";
                    httpWebRequest.ContentType = "application/json";

                    var response = (HttpWebResponse)httpWebRequest.GetResponse();

                    if (response.StatusCode == HttpStatusCode.OK)
                        break;
                }
                catch { }
                // Any failure or non-200 reply is swallowed and retried every 500 ms, with no
                // limit on attempts.
                TaskEx.Delay(500).Wait();
            }
        }

        public static Process GetProcess()
        {
            var processes = Process.GetProcessesByName(_processName);
            // Session 0 is where Windows services run, so this returns only a Raven.Server process
            // started in a user session, or null if there is none.
            return processes.FirstOrDefault(p => p.SessionId != 0);
        }

        public static bool ExistsService()
        {
            ServiceController[] services;
            // Where there is no service manager (Mono on Unix), GetServices throws
            // NotImplementedException: there is no service, so Start only waits for the server.
            try { services = ServiceController.GetServices(); }
            catch (NotImplementedException) { return false; }
            var service = services.FirstOrDefault(s => s.ServiceName == _serviceName);
            return service != null;
        }
    }
}
