/*
 * Asks the updater service, over its REST API, to start, stop or restart two services, and starts
 * the updater service itself through an elevated sc call. All six start, stop and restart methods
 * funnel into SendServiceCommand. It builds the /service/{name}/{command} route from a field and
 * an enum value and turns the reply into an outcome. StartAlbeVex adds a second check: when the
 * updater reports failure, it reads the Windows service's actual state through ServiceController.
 * CheckIfUpdaterIsRunning polls the updater's progress endpoint only to see whether it answers at
 * all.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading.Tasks;
using Ether.Outcomes;
using Newtonsoft.Json;
using NLog;
using RestSharp;

namespace RalmeVia.Launcher.Commands
{
    public class ServiceControlCommands
    {
        private readonly RestClientFactory _restClientFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Path segments of /service/{name}/{command}; they match the updater service's routes
        /// /service/raven/... and /service/prpay/... (the AlbeVex server is "prpay" there).
        /// </summary>
        private readonly string _raven = "raven";
        private readonly string _albevex = "prpay";

        public ServiceControlCommands(ILogger logger, RestClientFactory restClientFactory)
        {
            _logger = logger;
            _restClientFactory = restClientFactory;
        }

        public async Task<IOutcome> StartRaven()
        {
            return await SendServiceCommand(_raven, ServiceControlState.start);
        }

        public async Task<IOutcome> StopRaven()
        {
            return await SendServiceCommand(_raven, ServiceControlState.stop);
        }

        public async Task<IOutcome> RestartRaven()
        {
            return await SendServiceCommand(_raven, ServiceControlState.restart);
        }

        public async Task<IOutcome> StartAlbeVex()
        {
            // The updater's outcome is kept, so if the fallback below cannot confirm the service
            // is running, the caller receives this original failure.
            var albevex = await SendServiceCommand(_albevex, ServiceControlState.start);
            if (albevex.Success)
                return albevex;

            _logger.Warn("Apparently the updater service was unable to start AlbeVex Server. Checking service status just in case it's a false positive.");

            // Ok, so sometimes the service returns an error even when it started successfully.

            ServiceController albevexServer = new ServiceController("RalmeVia Server");

            // Refresh drops any cached status, so the check reads the service's current state.
            albevexServer.Refresh();
            if (albevexServer.Status == ServiceControllerStatus.Running)
            {
                _logger.Info("It was a false positive. AlbeVex seems to have loaded fine.");
                return Outcomes.Success();
            }

            // Only a pending start is worth waiting on; Stopped or any other state skips the loop
            // and returns the updater's failure. Each pass waits up to one minute, and a timeout
            // leads to a 2-second pause and a refresh. The loop therefore repeats only while the
            // service still reports StartPending.
            while (albevexServer.Status == ServiceControllerStatus.StartPending)
            {
                _logger.Info("It was a false positive. AlbeVex is loading...");

                try
                {
                    // WaitForStatus blocks, so it runs on a thread-pool thread rather than on the
                    // caller's.
                    await Task.Run(() => albevexServer.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1)));

                    return Outcomes.Success();
                }
                catch (System.ServiceProcess.TimeoutException tEx)
                {
                    // Reached when WaitForStatus passes its one-minute limit; that call throws
                    // System.ServiceProcess.TimeoutException, not System.TimeoutException.
                    _logger.Warn(tEx, "Timeout happened. Retrying");

                    await Task.Delay(2000);
                    albevexServer.Refresh();
                }
                catch (Exception ex)
                {
                    // Any other error ends the wait and returns the updater's failure.
                    _logger.Fatal(ex, "Apparently something happened to AlbeVex Server. Check server and updater logs.");
                    return albevex;
                }
            }

            _logger.Fatal("Apparently something happened to AlbeVex Server. Check server and updater logs.");
            return albevex;
        }

        public async Task<IOutcome> StopAlbeVex()
        {
            return await SendServiceCommand(_albevex, ServiceControlState.stop);
        }

        public async Task<IOutcome> RestartAlbeVex()
        {
            return await SendServiceCommand(_albevex, ServiceControlState.restart);
        }

        public async Task<IOutcome> StartUpdater()
        {
            try
            {
                // The runas verb asks Windows for elevation, and it only takes effect because
                // UseShellExecute is true.
                Process process = Process.Start(new ProcessStartInfo
                {
                    Arguments = "start \"RalmeVia Updater Service\"",
                    FileName = "sc",
                    UseShellExecute = true,
                    Verb = "runas"
                });

                // The exit code can only be read after sc finishes; nothing in this method is
                // awaited, so the wait happens before the returned task completes.
                process.WaitForExit();

                // Exit code 1056 is accepted alongside 0 for the case the comment below describes.
                // Any other code becomes a failure whose message is the number itself.
                if (process.ExitCode == 0 || process.ExitCode == 1056)
                {
                    // If the service is already running, that means the service is started. We can continue.
                    return Outcomes.Success();
                }

                _logger.Fatal("Executing elevated start command for the updater service returned nonzero code.");

                return Outcomes.Failure().WithMessage(process.ExitCode.ToString());
            }
            catch (Exception ex)
            {
                // This catches Process.Start throwing, for example when the elevation prompt is
                // declined, and reports the exception's message.
                _logger.Fatal(ex,
                    "Unable to execute elevated start command for the updater service.");
                return Outcomes.Failure().WithMessage(ex.Message);
            }
        }

        public async Task<bool> CheckIfUpdaterIsRunning()
        {
            int retries = 0;
            // retries runs from 0 through 3, so the endpoint is tried up to four times. Each miss
            // adds a 2-second pause, including after the fourth, so a silent updater returns false
            // after about 8 seconds of delays plus request time.
            while (retries <= 3)
            {
                var request = new RestRequest("/update/downloadProgress", Method.GET);
                var response = await _restClientFactory.GetNew().ExecuteTaskAsync(request);
                // The check needs both a completed transport and HTTP 200; reaching the server
                // with any other status still counts as a miss.
                if (response.ResponseStatus != ResponseStatus.Completed || response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    _logger.Warn("The updater service didn't respond. Retrying.");
                    retries++;
                    await Task.Delay(2000);
                    continue;
                }

                return true;
            }

            _logger.Warn("The updater service wasn't running.");

            return false;
        }

        /// <summary>
        /// There are three results. A transport failure gives a failure carrying the exception
        /// message. A completed reply without a readable body gives a failure whose message is the
        /// HTTP status name, e.g. "NotFound". Otherwise the updater's own outcome, success or
        /// failure, is returned unchanged.
        /// </summary>
        private async Task<IOutcome> SendServiceCommand(string service, ServiceControlState command)
        {
            RestClient client = _restClientFactory.GetNew();
            // Enum names go into the path as written, so stop with the _albevex field yields
            // /service/prpay/stop.
            RestRequest request = new RestRequest($"/service/{service}/{command.ToString()}", Method.GET);

            IRestResponse<DeserializableOutcome> response = await client.ExecuteTaskAsync<DeserializableOutcome>(request);
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                _logger.Error(response.ErrorException, $"Error while sending service command `{command.ToString()} {service}`.");
                return Outcomes.Failure<DeserializableOutcome>().WithMessage(response.ErrorException.Message);
            }

            if (response.Data == null)
            {
                _logger.Error($"Service command `{command.ToString()} {service}` returned no readable outcome ({response.StatusCode}).");
                return Outcomes.Failure().WithMessage(response.StatusCode.ToString());
            }

            return response.Data;

        }

        /// <summary>
        /// Member names are sent verbatim in the URL, so renaming one or changing its case changes
        /// the route.
        /// </summary>
        private enum ServiceControlState
        {
            start,
            stop,
            restart
        }
    }
}
