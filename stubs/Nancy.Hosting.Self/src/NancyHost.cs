// Stand-in for Nancy.Hosting.Self 1.x (no registry serves it): serves the Nancy engine on an
// HttpListener at the given base URIs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Nancy.Bootstrapper;

namespace Nancy.Hosting.Self
{
    public class HostConfiguration
    {
        public HostConfiguration()
        {
            UrlReservations = new UrlReservations();
        }

        public UrlReservations UrlReservations { get; set; }
    }

    /// <summary>Windows URL ACL reservations; HttpListener here needs none.</summary>
    public class UrlReservations
    {
        public bool CreateAutomatically { get; set; }
    }

    public class NancyHost : IDisposable
    {
        private readonly Uri[] _baseUris;
        private readonly INancyBootstrapper _bootstrapper;
        private HttpListener _listener;
        private INancyEngine _engine;

        /// <summary>The bootstrapper is found by scanning the loaded assemblies.</summary>
        public NancyHost(HostConfiguration configuration, params Uri[] baseUris)
        {
            _baseUris = baseUris;
            _bootstrapper = NancyBootstrapperLocator.Bootstrapper;
        }

        public void Start()
        {
            _engine = _bootstrapper.GetEngine();
            _listener = new HttpListener();
            foreach (var uri in _baseUris)
            {
                // Each base URI is registered as given, so a localhost URI answers only requests
                // addressed to localhost. Nancy's self host by default rewrites localhost to a
                // wildcard and listens on every host name.
                _listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Path).TrimEnd('/') + "/");
            }

            _listener.Start();
            Task.Factory.StartNew(Listen, TaskCreationOptions.LongRunning);
        }

        public void Stop()
        {
            if (_listener != null && _listener.IsListening)
            {
                _listener.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
            if (_listener != null)
            {
                _listener.Close();
            }
        }

        private void Listen()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                Task.Run(() => Process(context));
            }
        }

        private void Process(HttpListenerContext listenerContext)
        {
            var response = listenerContext.Response;
            try
            {
                var nancyContext = _engine.HandleRequest(ToNancyRequest(listenerContext.Request));
                var nancyResponse = nancyContext.Response;

                var body = new MemoryStream();
                nancyResponse.Contents(body);

                response.StatusCode = (int)nancyResponse.StatusCode;
                response.ContentType = nancyResponse.ContentType;
                foreach (var header in nancyResponse.Headers)
                {
                    response.AddHeader(header.Key, header.Value);
                }

                foreach (var cookie in nancyResponse.Cookies)
                {
                    response.Headers.Add("Set-Cookie", cookie.ToString());
                }

                response.ContentLength64 = body.Length;
                body.Position = 0;
                body.CopyTo(response.OutputStream);
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private static Request ToNancyRequest(HttpListenerRequest request)
        {
            // The whole path goes to Nancy, and the base path is left empty. Nancy's self host
            // instead strips the base URI's path, so under a base of /app/ a route for /foo
            // matches /app/foo there but not here.
            var url = new Url
            {
                Scheme = request.Url.Scheme,
                HostName = request.Url.Host,
                Port = request.Url.Port,
                BasePath = string.Empty,
                Path = Uri.UnescapeDataString(request.Url.AbsolutePath),
                Query = request.Url.Query.TrimStart('?')
            };

            var headers = request.Headers.AllKeys.ToDictionary(
                key => key,
                key => (IEnumerable<string>)new[] { request.Headers[key] },
                StringComparer.OrdinalIgnoreCase);

            return new Request(request.HttpMethod, url, request.InputStream, headers, request.RemoteEndPoint.Address.ToString());
        }
    }
}
