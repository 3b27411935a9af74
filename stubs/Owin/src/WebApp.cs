// Stand-in for Microsoft.Owin.Hosting (no registry serves it): WebApp.Start builds
// the startup class's OWIN pipeline and serves it on an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// Creates the startup class, calls its Configuration(IAppBuilder) and serves the pipeline at
        /// the URL ("http://*:port" and "http://+:port" listen on every address). Dispose stops it.
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var builder = new AppBuilder();
            var startup = Activator.CreateInstance<TStartup>();
            var configuration = typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) });
            if (configuration == null)
            {
                throw new MissingMethodException(typeof(TStartup).FullName, "Configuration");
            }

            configuration.Invoke(startup, new object[] { builder });

            var server = new Server(builder.Build(), url);
            server.Start();
            return server;
        }

        private class AppBuilder : IAppBuilder
        {
            private readonly List<Func<Func<IDictionary<string, object>, Task>, Func<IDictionary<string, object>, Task>>> _middleware =
                new List<Func<Func<IDictionary<string, object>, Task>, Func<IDictionary<string, object>, Task>>>();

            public IAppBuilder Use(Func<Func<IDictionary<string, object>, Task>, Func<IDictionary<string, object>, Task>> middleware)
            {
                _middleware.Add(middleware);
                return this;
            }

            /// <summary>A request that passes every middleware is answered 404.</summary>
            public Func<IDictionary<string, object>, Task> Build()
            {
                Func<IDictionary<string, object>, Task> app = env =>
                {
                    env["owin.ResponseStatusCode"] = 404;
                    return Task.FromResult(0);
                };

                for (var i = _middleware.Count - 1; i >= 0; i--)
                {
                    app = _middleware[i](app);
                }

                return app;
            }
        }

        private class Server : IDisposable
        {
            private readonly Func<IDictionary<string, object>, Task> _app;
            private readonly HttpListener _listener = new HttpListener();

            public Server(Func<IDictionary<string, object>, Task> app, string url)
            {
                _app = app;
                _listener.Prefixes.Add(url.TrimEnd('/') + "/");
            }

            public void Start()
            {
                _listener.Start();
                Task.Factory.StartNew(Listen, TaskCreationOptions.LongRunning);
            }

            public void Dispose()
            {
                if (_listener.IsListening)
                {
                    _listener.Stop();
                }

                _listener.Close();
            }

            private void Listen()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                    {
                        return;
                    }

                    Task.Run(() => Process(context));
                }
            }

            private async Task Process(HttpListenerContext context)
            {
                var request = context.Request;
                var response = context.Response;
                try
                {
                    // The response is buffered whole in memory and sent only after the pipeline
                    // finishes. Katana's HttpListener server streams it as it is written.
                    var responseBody = new MemoryStream();
                    var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                    var env = new Dictionary<string, object>
                    {
                        { "owin.RequestMethod", request.HttpMethod },
                        { "owin.RequestScheme", request.Url.Scheme },
                        { "owin.RequestPathBase", string.Empty },
                        { "owin.RequestPath", Uri.UnescapeDataString(request.Url.AbsolutePath) },
                        { "owin.RequestQueryString", request.Url.Query.TrimStart('?') },
                        { "owin.RequestHeaders", request.Headers.AllKeys.ToDictionary(k => k, k => new[] { request.Headers[k] }, StringComparer.OrdinalIgnoreCase) },
                        { "owin.RequestBody", request.InputStream },
                        { "owin.ResponseHeaders", responseHeaders },
                        { "owin.ResponseBody", responseBody },
                        { "owin.ResponseStatusCode", 200 },
                        { "owin.CallCancelled", CancellationToken.None },
                        { "owin.Version", "1.0" },
                        { "server.RemoteIpAddress", request.RemoteEndPoint.Address.ToString() },
                        { "server.LocalIpAddress", request.LocalEndPoint.Address.ToString() },
                        { "server.LocalPort", request.LocalEndPoint.Port.ToString() }
                    };

                    await _app(env);

                    // The body was buffered, so status and headers can be written first.
                    response.StatusCode = (int)env["owin.ResponseStatusCode"];
                    foreach (var header in responseHeaders)
                    {
                        foreach (var value in header.Value)
                        {
                            if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            {
                                response.ContentType = value;
                            }
                            else
                            {
                                response.Headers.Add(header.Key, value);
                            }
                        }
                    }

                    response.ContentLength64 = responseBody.Length;
                    responseBody.Position = 0;
                    responseBody.CopyTo(response.OutputStream);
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
        }
    }
}
