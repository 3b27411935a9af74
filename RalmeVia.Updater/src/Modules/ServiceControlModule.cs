/*
 * Exposes GET routes under /service that start, stop or restart the server and RavenDB Windows
 * services, returning each result as a JSON outcome. Stopping escalates: if the stop throws or the
 * service does not reach Stopped within 30 seconds, every process with the matching name is killed
 * instead. Restart is a stop followed by a start, and the start runs only when the stop, including
 * any kill fallback, succeeded. Errors are logged and returned as failure outcomes rather than
 * thrown.
 */
using System;
using System.ServiceProcess;
using Ether.Outcomes;
using Nancy;
using NLog;

namespace RalmeVia.Updater.Modules
{
    public class ServiceControlModule : NancyModule
    {
        /// <summary>
        /// Service names go to ServiceController; process names feed the kill fallback and, as
        /// GetProcessesByName expects, carry no .exe extension.
        /// </summary>
        private static string _ravenServiceName = "RavenDB";
        private static string _prpayServiceName = "RalmeVia Server";

        private static string _ravenProcessName = "Raven.Server";
        private static string _prpayProcessName = "RalmeVia.Server";

        private readonly ILogger _logger;

        public ServiceControlModule(ILogger logger) : base("/service")
        {
            Get["/prpay/start"] = _ => Response.AsJson(StartService(_prpayServiceName));
            Get["/prpay/stop"] = _ => Response.AsJson(StopService(_prpayServiceName, _prpayProcessName));
            Get["/prpay/restart"] = _ => Response.AsJson(RestartService(_prpayServiceName, _prpayProcessName));

            Get["/raven/start"] = _ => Response.AsJson(StartService(_ravenServiceName));
            Get["/raven/stop"] = _ => Response.AsJson(StopService(_ravenServiceName, _ravenProcessName));
            Get["/raven/restart"] = _ => Response.AsJson(RestartService(_ravenServiceName, _ravenProcessName));

            // Assigned after the routes are set up; the route lambdas read it only when a request
            // runs, after construction has finished.
            _logger = logger;
        }

        private IOutcome StartService(string name)
        {
            var service = new ServiceController(name);
            try
            {
                _logger.Info($"Attempting to start service `{name}`.");
                // A service already in StartPending is not started again, only waited on;
                // WaitForStatus throws if Running is not reached within 30 seconds, which lands in
                // the catch.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    if (service.Status != ServiceControllerStatus.StartPending)
                    {
                        service.Start();
                    }

                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    _logger.Info($"Service `{name}` started.");
                }
                else
                {
                    _logger.Info($"Service `{name}` was already running.");
                }

                return Outcomes.Success();
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Attempt to start service `{name}` failed.");
                return Outcomes.Failure()
                      .WithMessage($"Exception thrown while starting service `{name}`.")
                      .WithMessage(e.Message);
            }
        }

        /// <summary>
        /// Returns success when the service stops normally or is already stopped. Any exception,
        /// including the 30-second wait timing out, is logged and falls through to killing the
        /// processes.
        /// </summary>
        private IOutcome StopService(string name, string processName)
        {
            var service = new ServiceController(name);
            try
            {
                _logger.Info($"Attempting to stop service `{name}`.");
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    _logger.Info($"Service `{name}` stopped.");
                }
                else
                {
                    _logger.Info($"Service `{name}` is already stopped.");
                }

                return Outcomes.Success();
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Attempt to stop service `{name}` failed.");
            }

            _logger.Info($"Resorting to violence. Killing processes for `{name}`.");
            try
            {
                KillProcess(processName);
                _logger.Info($"Process `{processName}` killed.");

                return Outcomes.Success();
            }
            catch (Exception e)
            {
                return Outcomes.Failure()
                              .WithMessage($"Exception thrown while trying to kill process `{processName}` for service `{name}`.").WithMessage(e.Message);
            }
        }

        private IOutcome RestartService(string name, string processName)
        {
            _logger.Info($"Service restart requested for `{name}`.");
            var outcome = StopService(name, processName);

            // A failed stop is returned as is, so no start is attempted after it.
            if (outcome.Failure)
            {
                return outcome;
            }

            return StartService(name);
        }

        private void KillProcess(string processName)
        {
            var ps = System.Diagnostics.Process.GetProcessesByName(processName);
            // With no matching process this returns quietly, so the kill fallback reports success;
            // exceptions from Kill propagate to StopService.
            if (ps.Length == 0)
            {
                return;
            }

            foreach (var p in ps)
            {
                p.Kill();
            }
        }
    }
}
