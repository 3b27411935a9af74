/*
 * Posts an audit message to an HTTP endpoint on localhost, using the port from the "port" app
 * setting. The request path carries the short product name of the first Application document
 * found, and the message goes in the query string. Exceptions thrown while executing the request
 * are logged to the "Server" logger and not rethrown. The lookup, configuration read and URL
 * building run before the try block, so failures there still reach the caller.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using NLog;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Serialization;
using Raven.Client;
using RestSharp;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class AuditCommand : ICommand
    {
        public string Message { get; set; }
    }

    public class AuditCommandHandler : CommandHandler<AuditCommand>
    {
        private readonly IDocumentSession _session;
        private readonly Logger _logger = LogManager.GetLogger("Server");

        public AuditCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(AuditCommand command)
        {
            // If no Application document exists, an empty short name is used, and the path becomes
            // "/api/app/audit/?message=...&".
            var applicationDocument = _session.Query<Application>().FirstOrDefault();
            if (applicationDocument == null)
            {
                applicationDocument = new Application { ProductNameShort = string.Empty };
            }

            var port = ConfigurationManager.AppSettings.Get("port");
            var client = new RestClient(new Uri(string.Format("http://localhost:{0}", port), UriKind.Absolute));
            client.AddHandler("application/json", new JsonNetDeserializer());

            // Encoding keeps spaces and reserved characters from breaking the path and query. For
            // example, "a b&c" becomes "a+b%26c".
            var encodedMessage = HttpUtility.UrlEncode(command.Message);
            var encodedProductNameShort = HttpUtility.UrlEncode(applicationDocument.ProductNameShort);

            try
            {
                var request = new RestRequest(string.Format("/api/app/audit/{0}?message={1}&", encodedProductNameShort, encodedMessage)) { Method = Method.POST };
                // The returned response is not inspected, so a failing HTTP status is neither
                // logged nor raised.
                client.Execute(request);
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("Exception was thrown while trying to audit the following message: {0}.", command.Message), ex);
            }
        }

    }
}
