/*
 * Serves the replication route: POST sets up replication of the configured database to another
 * server, and DELETE removes that setup. POST binds and validates a server model and refuses a
 * target that names this machine. Both handlers pass the request's site base, the database name
 * and the session store's URL to ReplicationConfig. A blank returned error counts as success,
 * which sends an audit command and returns 200. Any other text is returned as a 400 ErrorResponse.
 */
using Nancy.ModelBinding;
using Nancy.Responses;
using Nancy.Security;
using Nancy.Validation;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Modules.Api;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Replication;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using HttpStatusCode = Nancy.HttpStatusCode;
using System.Xml.Serialization;
using Nancy;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
	public class ReplicationModule : NancyModule
	{
		public ReplicationModule(IDocumentSession session) : base(RoutesConfig.Instance.ApiReplication)
		{
            // Handlers are lambdas built in the constructor so they can capture the injected
            // session and read its document store URL per request.
            Func<dynamic, Object> f = _ => {
				var model = this.Bind<ReplicationServerModel>();
				var validationResult = this.Validate(model);

				if(validationResult.IsValid == false )
					return Response.BadRequestAsJson(validationResult);

				// Rejects a target equal to the machine name ignoring case, or to any local IPv4
				// address; Dns.GetHostAddresses with an empty host name returns the local host's
				// addresses.
				if (model.IPAddress.ToLower() == Environment.MachineName.ToLower() ||
					Dns.GetHostAddresses(string.Empty).Any(x => x.AddressFamily == AddressFamily.InterNetwork && x.ToString() == model.IPAddress))
				{
					return Response.AsJson(new ErrorResponse() { Error = "UI_NetworkData_ErrorMessage_HostnameSameAsMachine", Exception = "UI_NetworkData_ErrorMessage_HostnameSameAsMachineTitle" }, HttpStatusCode.BadRequest);
				}

				var requestHost = Request.Url.SiteBase;
				var ravenDBServerInUse = session.Advanced.DocumentStore.Url;

				var errorMessage = ReplicationConfig.Add(
					requestHost,
					new ReplicationAddModel
					{
						IPAddress = model.IPAddress,
						Port = model.Port,
						DBName = RoutesConfig.Config.Database,
						RavenDBServer = ravenDBServerInUse
					});
				// Known raw texts become UI message keys and a whitespace-only result becomes
				// null, so the check below treats only an empty report from ReplicationConfig as
				// success.
				errorMessage = TransformErrorMessage(errorMessage);

				if (string.IsNullOrWhiteSpace(errorMessage))
				{
					Bus.Send(new AuditCommand() { Message = string.Format("Replication to {0}:{1} was configured.", model.IPAddress, model.Port) });
					return Response.AsJson("", HttpStatusCode.OK);
				}

				return Response.AsJson(new ErrorResponse() { Error = errorMessage, Exception = string.Empty }, HttpStatusCode.BadRequest);
			};

			Post["/"] = f;

			Func<dynamic, Object> f2 = _ => {
				var requestHost = Request.Url.SiteBase;
				var ravenDBServerInUse = session.Advanced.DocumentStore.Url;

				var errorMessage = ReplicationConfig.Remove(
					requestHost,
					new ReplicationDeleteModel
					{
						DBName = RoutesConfig.Config.Database,
						RavenDBServer = ravenDBServerInUse
					});

				// Unlike POST, the message skips TransformErrorMessage, so it reaches the client
				// as returned, and only null or empty counts as success.
				if (string.IsNullOrEmpty(errorMessage))
				{
					Bus.Send(new AuditCommand() { Message = "Replication configuration was deleted." });
					return Response.AsJson("", HttpStatusCode.OK);
				}

				return Response.AsJson(new ErrorResponse() { Error = errorMessage, Exception = string.Empty }, HttpStatusCode.BadRequest);
			};

			Delete["/"] = f2;
		}

		/// <summary>
		/// Maps raw connection errors to UI resource keys: two by exact text, the unresolved-name
		/// error by prefix so any trailing text is ignored; unmatched messages are returned
		/// unchanged.
		/// </summary>
		private string TransformErrorMessage(string message)
		{
			if (string.IsNullOrWhiteSpace(message))
				return null;

			if (message == "Invalid JSON string")
				return "UI_NetworkData_ErrorMessage_IncorrectPort";

			if (message == "Unable to connect to the remote server")
				return "UI_NetworkData_ErrorMessage_UnableToConnect";

			if (message.StartsWith("The remote name could not be resolved"))
				return "UI_NetworkData_ErrorMessage_UnableToResolve";

			return message;
		}
	}
}
