// Stand-in for Nancy 1.x (no registry serves it): the bootstrapper lifecycle (application container,
// conventions, start-up tasks, per-request container and pipelines) and the engine that runs a request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Nancy.Bootstrapper;
using Nancy.Conventions;
using Nancy.ErrorHandling;
using Nancy.Responses.Negotiation;
using Nancy.TinyIoc;

namespace Nancy.Bootstrapper
{
    public interface INancyBootstrapper
    {
        void Initialise();

        INancyEngine GetEngine();
    }

    /// <summary>Finds the program's bootstrapper when a host is given none.</summary>
    public static class NancyBootstrapperLocator
    {
        public static INancyBootstrapper Bootstrapper
        {
            get
            {
                var type = AppDomainAssemblyTypeScanner.TypesOf<INancyBootstrapper>()
                    .FirstOrDefault(t => t != typeof(DefaultNancyBootstrapper)) ?? typeof(DefaultNancyBootstrapper);
                return (INancyBootstrapper)Activator.CreateInstance(type);
            }
        }
    }
}

namespace Nancy
{
    public interface INancyEngine
    {
        /// <summary>
        /// Runs the request to completion and returns the context, whereas Nancy 1.x's engine
        /// returns a Task&lt;NancyContext&gt; and also takes a pre-request hook and a cancellation
        /// token.
        /// </summary>
        NancyContext HandleRequest(Request request);
    }

    public class DefaultNancyBootstrapper : INancyBootstrapper
    {
        private readonly object _sync = new object();
        private TinyIoCContainer _container;
        private Pipelines _pipelines;
        private List<IStatusCodeHandler> _statusCodeHandlers;
        private RouteTable _routeTable;
        private List<Type> _modulesWithoutRoutes;

        internal NancyConventions Conventions { get; private set; }

        /// <summary>The icon answered at /favicon.ico; none when null.</summary>
        protected virtual byte[] FavIcon
        {
            // Null here means no icon is served, whereas Nancy's base bootstrapper serves its own
            // built-in icon by default.
            get { return null; }
        }

        public void Initialise()
        {
            lock (_sync)
            {
                if (_container != null)
                {
                    return;
                }

                var container = new TinyIoCContainer();
                ConfigureApplicationContainer(container);

                Conventions = new NancyConventions();
                ConfigureConventions(Conventions);

                _pipelines = new Pipelines();
                foreach (var type in AppDomainAssemblyTypeScanner.TypesOf<IApplicationStartup>())
                {
                    ((IApplicationStartup)container.Resolve(type)).Initialize(_pipelines);
                }

                ApplicationStartup(container, _pipelines);

                var favIcon = FavIcon;
                if (favIcon != null)
                {
                    _pipelines.BeforeRequest.AddItemToStartOfPipeline(ctx =>
                        string.Equals(ctx.Request.Path, "/favicon.ico", StringComparison.OrdinalIgnoreCase)
                            ? new Response { ContentType = "image/vnd.microsoft.icon", Contents = s => s.Write(favIcon, 0, favIcon.Length) }
                            : null);
                }

                _statusCodeHandlers = AppDomainAssemblyTypeScanner.TypesOf<IStatusCodeHandler>()
                    .Select(t => (IStatusCodeHandler)container.Resolve(t))
                    .ToList();
                _container = container;
            }
        }

        public INancyEngine GetEngine()
        {
            // Initialises on demand, whereas Nancy throws InvalidOperationException when GetEngine
            // is called before Initialise.
            Initialise();
            return new NancyEngine(this);
        }

        /// <summary>The base registers every interface that has a single implementation.</summary>
        protected virtual void ConfigureApplicationContainer(TinyIoCContainer existingContainer)
        {
            existingContainer.AutoRegister();
        }

        protected virtual void ConfigureConventions(NancyConventions nancyConventions)
        {
        }

        protected virtual void ApplicationStartup(TinyIoCContainer container, IPipelines pipelines)
        {
        }

        protected virtual void ConfigureRequestContainer(TinyIoCContainer container, NancyContext context)
        {
        }

        protected virtual void RequestStartup(TinyIoCContainer container, IPipelines pipelines, NancyContext context)
        {
        }

        private class NancyEngine : INancyEngine
        {
            private readonly DefaultNancyBootstrapper _bootstrapper;

            public NancyEngine(DefaultNancyBootstrapper bootstrapper)
            {
                _bootstrapper = bootstrapper;
            }

            public NancyContext HandleRequest(Request request)
            {
                var context = new NancyContext { Request = request, Bootstrapper = _bootstrapper };

                // Static content is served ahead of every pipeline.
                context.Response = _bootstrapper.Conventions.StaticContentsConventions
                    .Select(convention => convention(context, AppDomain.CurrentDomain.BaseDirectory))
                    .FirstOrDefault(response => response != null);
                if (context.Response != null)
                {
                    return context;
                }

                IPipelines pipelines = _bootstrapper._pipelines;
                try
                {
                    var container = _bootstrapper._container.GetChildContainer();
                    context.Container = container;
                    _bootstrapper.ConfigureRequestContainer(container, context);

                    var requestPipelines = new Pipelines(pipelines);
                    _bootstrapper.RequestStartup(container, requestPipelines, context);
                    pipelines = requestPipelines;

                    context.Response = pipelines.BeforeRequest.Invoke(context) ?? InvokeRoute(context, container);
                    pipelines.AfterRequest.Invoke(context);
                }
                catch (Exception exception)
                {
                    // The after-request pipeline does not run for a failed request.
                    context.Response = pipelines.OnError.Invoke(context, exception);
                    if (context.Response == null)
                    {
                        context.Items["ERROR_TRACE"] = new RequestExecutionException(exception).ToString();
                        context.Response = new Response { StatusCode = HttpStatusCode.InternalServerError };
                    }
                }

                var handler = _bootstrapper._statusCodeHandlers.FirstOrDefault(h => h.HandlesStatusCode(context.Response.StatusCode, context));
                if (handler != null)
                {
                    handler.Handle(context.Response.StatusCode, context);
                }

                return context;
            }

            private Response InvokeRoute(NancyContext context, TinyIoCContainer container)
            {
                DynamicDictionary parameters;
                var entry = ResolveRoute(context.Request, container, out parameters);
                if (entry == null)
                {
                    return new Response { StatusCode = HttpStatusCode.NotFound };
                }

                var module = (NancyModule)container.Resolve(entry.ModuleType);
                module.Context = context;
                context.Parameters = parameters;

                // Only the module's After pipeline runs here, whereas Nancy also runs the module's
                // Before pipeline ahead of the action and answers with its response when it gives
                // one. The action is also awaited by blocking with CancellationToken.None, whereas
                // Nancy passes the request's token.
                object result = module.Routes[entry.Index].Action(parameters, CancellationToken.None).GetAwaiter().GetResult();
                context.Response = ToResponse(result, module);
                module.After.Invoke(context);
                return context.Response;
            }

            private static Response ToResponse(object result, NancyModule module)
            {
                if (result == null)
                {
                    // Nancy negotiates a null model as an empty 200 response.
                    return new Response();
                }

                if (result is Response)
                {
                    return (Response)result;
                }

                if (result is Negotiator)
                {
                    return ((Negotiator)result).ToResponse();
                }

                if (result is string)
                {
                    return (string)result;
                }

                if (result is HttpStatusCode)
                {
                    return (HttpStatusCode)result;
                }

                // Any other model is negotiated.
                return module.Negotiate.WithModel(result).ToResponse();
            }

            /// <summary>
            /// The routes are declared by module constructors, so each module type is built once, in
            /// the container of the first routed request that can build it, to add its routes.
            /// </summary>
            private RouteTable.Entry ResolveRoute(Request request, TinyIoCContainer container, out DynamicDictionary parameters)
            {
                lock (_bootstrapper._sync)
                {
                    if (_bootstrapper._routeTable == null)
                    {
                        _bootstrapper._routeTable = new RouteTable();
                        _bootstrapper._modulesWithoutRoutes = AppDomainAssemblyTypeScanner.TypesOf<NancyModule>().ToList();
                    }

                    foreach (var type in _bootstrapper._modulesWithoutRoutes.ToList())
                    {
                        NancyModule module;
                        try
                        {
                            module = (NancyModule)container.Resolve(type);
                        }
                        catch (TinyIoCResolutionException)
                        {
                            // Its dependencies are not registered for this request; a later one may have them.
                            continue;
                        }

                        _bootstrapper._routeTable.Add(type, module);
                        _bootstrapper._modulesWithoutRoutes.Remove(type);
                    }

                    return _bootstrapper._routeTable.Resolve(request.Method, request.Path, out parameters);
                }
            }
        }
    }

    /// <summary>Wraps the exception of a failed request; its text is the error trace.</summary>
    internal class RequestExecutionException : Exception
    {
        public RequestExecutionException(Exception innerException)
            : base("Oh noes!", innerException)
        {
        }
    }
}
