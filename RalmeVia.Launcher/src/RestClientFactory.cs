using RestSharp;

namespace RalmeVia.Launcher
{
    /// <summary>
    /// Makes the clients the commands use to talk to the local updater service.
    /// </summary>
    public class RestClientFactory
    {
        private readonly string _updaterUri;

        public RestClientFactory(string updaterPort)
        {
            _updaterUri = $"http://localhost:{updaterPort}";
        }

        public RestClient GetNew()
        {
            return new RestClient(_updaterUri);
        }
    }
}
