// Stand-in for Nancy.Owin 1.x (no registry serves it): hands every OWIN request to the Nancy engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Nancy;
using Nancy.Bootstrapper;
using Nancy.Owin;

namespace Nancy.Owin
{
    public class NancyOptions
    {
        /// <summary>When left null, the bootstrapper is found by scanning.</summary>
        public INancyBootstrapper Bootstrapper { get; set; }
    }
}

namespace Owin
{
    public static class NancyAppBuilderExtensions
    {
        public static IAppBuilder UseNancy(this IAppBuilder builder, Action<NancyOptions> configuration)
        {
            var options = new NancyOptions();
            configuration(options);
            var engine = (options.Bootstrapper ?? NancyBootstrapperLocator.Bootstrapper).GetEngine();

            // The next component is never called, so every request ends in Nancy. Nancy.Owin's
            // options can pass chosen status codes on to later middleware, and this stub offers no
            // such option.
            return builder.Use(next => env =>
            {
                var context = engine.HandleRequest(ToNancyRequest(env));
                var response = context.Response;

                var headers = (IDictionary<string, string[]>)env["owin.ResponseHeaders"];
                env["owin.ResponseStatusCode"] = (int)response.StatusCode;
                headers["Content-Type"] = new[] { response.ContentType };
                foreach (var header in response.Headers)
                {
                    headers[header.Key] = new[] { header.Value };
                }

                if (response.Cookies.Count > 0)
                {
                    headers["Set-Cookie"] = response.Cookies.Select(c => c.ToString()).ToArray();
                }

                response.Contents((Stream)env["owin.ResponseBody"]);
                return Task.FromResult(0);
            });
        }

        private static Request ToNancyRequest(IDictionary<string, object> env)
        {
            var headers = (IDictionary<string, string[]>)env["owin.RequestHeaders"];
            string[] host;
            var hostName = headers.TryGetValue("Host", out host) ? host[0] : (string)env["server.LocalIpAddress"];
            int? port = null;
            var colon = hostName.LastIndexOf(':');
            if (colon > 0 && !hostName.EndsWith("]"))
            {
                port = int.Parse(hostName.Substring(colon + 1));
                hostName = hostName.Substring(0, colon);
            }

            var url = new Url
            {
                Scheme = (string)env["owin.RequestScheme"],
                HostName = hostName,
                Port = port,
                BasePath = (string)env["owin.RequestPathBase"],
                Path = (string)env["owin.RequestPath"],
                Query = (string)env["owin.RequestQueryString"]
            };

            return new Request(
                (string)env["owin.RequestMethod"],
                url,
                (Stream)env["owin.RequestBody"],
                headers.ToDictionary(h => h.Key, h => (IEnumerable<string>)h.Value),
                (string)env["server.RemoteIpAddress"]);
        }
    }
}
