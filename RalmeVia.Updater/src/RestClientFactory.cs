/*
 * Builds RestSharp clients for the two servers the updater talks to. The command center's address
 * comes from the CommandCenter app setting; the local PRPay server is on localhost at the
 * ServerPort setting. Every client sends the CommandCenterApiKey setting as its Authorization
 * header and parses JSON with Json.NET. Settings are read on first use and cached in static fields
 * for the life of the process.
 */
using RestSharp;
using System.Configuration;
using RalmeVia.Utils.Serialization;

namespace RalmeVia.Updater
{
    public static class RestClientFactory
    {
        private static string _commandCenterUri;
        private static string _prpayServerUri;
        private static string _apiKey;
        
        public static string CommandCenterUri
        {
            get
            {
                // Only non-null values stay cached, so a missing setting is looked up again on
                // each access.
                if (_commandCenterUri == null)
                {
                    _commandCenterUri = ConfigurationManager.AppSettings["CommandCenter"];
                }
                return _commandCenterUri;
            }
        }

        public static string PRPayServerUri
        {
            get
            {
                if (_prpayServerUri == null)
                {
                    _prpayServerUri = $"http://localhost:{ConfigurationManager.AppSettings["ServerPort"]}";
                }
                return _prpayServerUri;
            }
        }

        public static string ApiKey
        {
            get
            {
                if (_apiKey == null)
                {
                    _apiKey = ConfigurationManager.AppSettings["CommandCenterApiKey"];
                }
                return _apiKey;
            }
        }

        public static IRestClient ForCommandCenter()
        {
            return CreateClient(CommandCenterUri);
        }
        
        public static IRestClient ForPRPayServer()
        {
            return CreateClient(PRPayServerUri);
        }

        private static IRestClient CreateClient(string baseUri)
        {
            var client = new RestClient(baseUri);
            // Routes application/json responses through JsonNetDeserializer instead of RestSharp's
            // own JSON handling.
            client.AddHandler("application/json", new JsonNetDeserializer());
            // The same key is sent to both servers.
            client.AddDefaultHeader("Authorization", ApiKey);
            return client;
        }
    }
}
