// Stand-in for Microsoft.AspNet.SignalR 1.x (no registry serves it): MapHubs answers the hub
// endpoint at /signalr, so those requests never reach later middleware. A client polls
// GET /signalr/poll?hub=NAME&connectionId=ID and gets, as a JSON array of {H, M, A}, the client
// method calls sent to the hub since its last poll.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;

namespace Owin
{
    public static class OwinExtensions
    {
        public static IAppBuilder MapHubs(this IAppBuilder builder, HubConfiguration configuration)
        {
            return builder.Use(next => env =>
            {
                var path = (string)env["owin.RequestPath"];
                if (!path.Equals("/signalr", StringComparison.OrdinalIgnoreCase) && !path.StartsWith("/signalr/", StringComparison.OrdinalIgnoreCase))
                {
                    return next(env);
                }

                var query = ((string)env["owin.RequestQueryString"]).Split('&')
                    .Select(p => p.Split(new[] { '=' }, 2))
                    .Where(p => p.Length == 2)
                    .GroupBy(p => Uri.UnescapeDataString(p[0]), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1]), StringComparer.OrdinalIgnoreCase);

                string hub, connectionId;
                if (!path.Equals("/signalr/poll", StringComparison.OrdinalIgnoreCase) || !query.TryGetValue("hub", out hub) || !query.TryGetValue("connectionId", out connectionId))
                {
                    env["owin.ResponseStatusCode"] = 404;
                    return Task.FromResult(0);
                }

                var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(GlobalHost.Connections.Poll(hub, connectionId)));
                ((IDictionary<string, string[]>)env["owin.ResponseHeaders"])["Content-Type"] = new[] { "application/json; charset=utf-8" };
                ((Stream)env["owin.ResponseBody"]).Write(body, 0, body.Length);
                return Task.FromResult(0);
            });
        }
    }
}
