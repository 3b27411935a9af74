/*
 * Drives the update workflow through the updater service's REST API: check for an update, start
 * its download, poll download progress, start installation and poll install progress. Each call
 * takes a new client from RestClientFactory, sends one request and maps the reply to an outcome.
 * The class keeps no state between calls beyond its factory and logger, so any ordering of the
 * steps is up to the caller.
 */
using System;
using System.Threading.Tasks;
using NLog;
using RalmeVia.Launcher.ApiResponses;
using Ether.Outcomes;
using RestSharp;
using Newtonsoft.Json;

namespace RalmeVia.Launcher.Commands
{
    public class UpdaterCommands
    {
        private readonly RestClientFactory _restClientFactory;
        private readonly ILogger _logger;

        public UpdaterCommands(RestClientFactory restClientFactory, ILogger logger)
        {
            _restClientFactory = restClientFactory;
            _logger = logger;
        }

        /// <summary>
        /// The result holds the UpdatePackage only when the transport, the server outcome and the
        /// package status all pass; the checks below run in that order.
        /// </summary>
        public async Task<IOutcome<UpdatePackage>> CheckUpdate()
        {
            IRestResponse<DeserializableOutcome<UpdatePackage>> response = await _restClientFactory.GetNew().ExecuteTaskAsync<DeserializableOutcome<UpdatePackage>>(new RestRequest("/update/check", Method.POST) { RequestFormat = DataFormat.Json });
            // Transport failures and bodies that could not be read land here; an HTTP error status
            // still counts as Completed and is otherwise judged by the deserialized body.
            if(response.ResponseStatus != ResponseStatus.Completed || response.Data == null)
            {
                _logger.Error(response.ErrorException, "Error while checking for updates.");
                return Outcomes.Failure<UpdatePackage>().WithMessage(response.ErrorMessage ?? "An error ocurred while checking for updates.");
            }

            // A failed server outcome is rebuilt with FromOutcome into the typed failure this
            // method returns.
            if(response.Data.Failure)
            {
                return Outcomes.Failure<UpdatePackage>().FromOutcome(response.Data);
            }

            // A successful reply can still carry an Error package status; in that case the
            // failure's message is only the status name.
            if(response.Data.Value.Status == UpdateStatus.Error)
            {
                _logger.Error("Received response, but the server reported an error. {0}", response.Data.Value.Status.ToString());
                return Outcomes.Failure<UpdatePackage>().WithMessage(response.Data.Value.Status.ToString());
            }

            // Only the package is passed on; a new success outcome is built around it rather than
            // returning the server's outcome.
            return Outcomes.Success(response.Data.Value);
        }

        public async Task<IOutcome> DownloadUpdate(string downloadUrl)
        {
            var request = new RestRequest("/update/download", Method.POST) { RequestFormat = DataFormat.Json };
            // RequestFormat is set to JSON before this call, so AddBody serializes the anonymous
            // object as {"DownloadUrl": ...}.
            request.AddBody(new
            {
                DownloadUrl = downloadUrl
            });

            // Unlike CheckUpdate, the message is the transport error's, or the status code when a
            // completed reply has no readable body.
            IRestResponse<DeserializableOutcome> response = await _restClientFactory.GetNew().ExecuteTaskAsync<DeserializableOutcome>(request);
            if(response.ResponseStatus != ResponseStatus.Completed || response.Data == null)
            {
                _logger.Error(response.ErrorException, $"Error while trying to download update from `{downloadUrl}`.");
                return Outcomes.Failure().WithMessage(response.ErrorException?.Message ?? response.StatusCode.ToString());
            }

            // A server failure is rewrapped; a success falls through, and the server's outcome
            // itself is returned.
            if(response.Data.Failure)
            {
                return Outcomes.Failure().FromOutcome(response.Data);
            }

            return response.Data;
        }

        /// <summary>
        /// The progress number comes from a body shaped like {"Progress": 42}, which yields a
        /// success holding 42. Only transport completion is checked; the HTTP status is not
        /// examined before parsing.
        /// </summary>
        public async Task<IOutcome<int>> GetDownloadProgress()
        {
            // The anonymous instance only gives DeserializeAnonymousType the shape to parse into.
            var resultDefinition = new { Progress = 0 };

            var request = new RestRequest("/update/downloadProgress", Method.GET) { RequestFormat = DataFormat.Json };

            IRestResponse response = await _restClientFactory.GetNew().ExecuteTaskAsync(request);
            if(response.ResponseStatus != ResponseStatus.Completed)
            {
                _logger.Error(response.ErrorException, "Error while trying to get download progress.");
                return Outcomes.Failure<int>().WithMessage(response.ErrorException.Message);
            }

            _logger.Debug($"GetDownloadProgress returned -> {response.Content}");

            var result = JsonConvert.DeserializeAnonymousType(response.Content, resultDefinition);
            return Outcomes.Success<int>(result.Progress);
        }

        /// <summary>
        /// Posts with no body; error handling matches DownloadUpdate, including the status-code
        /// message when the body is unreadable.
        /// </summary>
        public async Task<IOutcome> InstallUpdate()
        {
            var request = new RestRequest("/update/install", Method.POST) { RequestFormat = DataFormat.Json };

            IRestResponse<DeserializableOutcome> response = await _restClientFactory.GetNew().ExecuteTaskAsync<DeserializableOutcome>(request);
            if(response.ResponseStatus != ResponseStatus.Completed || response.Data == null)
            {
                _logger.Error(response.ErrorException, "Error while trying to install update.");
                return Outcomes.Failure().WithMessage(response.ErrorException?.Message ?? response.StatusCode.ToString());
            }

            if(response.Data.Failure)
            {
                return Outcomes.Failure().FromOutcome(response.Data);
            }

            return response.Data;
        }

        /// <summary>
        /// Same contract as GetDownloadProgress, but against /update/installProgress and without
        /// the debug log.
        /// </summary>
        public async Task<IOutcome<int>> GetInstallProgress()
        {
            var resultDefinition = new { Progress = 0 };

            var request = new RestRequest("/update/installProgress", Method.GET) { RequestFormat = DataFormat.Json };

            IRestResponse response = await _restClientFactory.GetNew().ExecuteTaskAsync(request);
            if(response.ResponseStatus != ResponseStatus.Completed)
            {
                _logger.Error(response.ErrorException, "Error while trying to get install progress.");
                return Outcomes.Failure<int>().WithMessage(response.ErrorException.Message);
            }

            var result = JsonConvert.DeserializeAnonymousType(response.Content, resultDefinition);
            return Outcomes.Success<int>(result.Progress);
        }
    }
}
