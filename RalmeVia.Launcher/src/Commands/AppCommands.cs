/*
 * Asks the updater service to close every running AlbeVex browser by sending one POST to
 * /app/killbrowsers through a client from RestClientFactory. When the request completes, the
 * server's outcome is handed back unchanged.
 */
using System.Threading.Tasks;
using Ether.Outcomes;
using NLog;
using RestSharp;

namespace RalmeVia.Launcher.Commands
{
    public class AppCommands
    {
        private readonly RestClientFactory _restClientFactory;
        private readonly ILogger _logger;

        public AppCommands(RestClientFactory restClientFactory, ILogger logger)
        {
            _restClientFactory = restClientFactory;
            _logger = logger;
        }

        public async Task<IOutcome> CloseAllAlbeVexBrowsers()
        {
            var request = new RestRequest("/app/killbrowsers", Method.POST) { RequestFormat = DataFormat.Json };

            IRestResponse<DeserializableOutcome> response = await _restClientFactory.GetNew().ExecuteTaskAsync<DeserializableOutcome>(request);
            // Only transport failures are caught here. A completed reply with any HTTP status
            // falls through to the deserialized body.
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                _logger.Error(response.ErrorException, "Exception thrown while trying to kill all browsers.");
                return Outcomes.Failure().WithMessage(response.ErrorException.Message);
            }

            return response.Data;
        }
    }
}
