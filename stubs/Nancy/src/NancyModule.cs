// Stand-in for Nancy 1.x (no registry serves it): modules declare routes per verb under their path;
// the engine builds one per request from the request container.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nancy.Bootstrapper;
using Nancy.Responses.Negotiation;

namespace Nancy
{
    public abstract class NancyModule
    {
        private readonly List<Route> _routes = new List<Route>();

        protected NancyModule()
            : this(string.Empty)
        {
        }

        protected NancyModule(string modulePath)
        {
            ModulePath = modulePath ?? string.Empty;
            After = new AfterPipeline();
            Response = new DefaultResponseFormatter(() => Context);
            View = new ViewRenderer(this);
        }

        public string ModulePath { get; private set; }

        public NancyContext Context { get; set; }

        public Request Request
        {
            get { return Context == null ? null : Context.Request; }
        }

        public IResponseFormatter Response { get; private set; }

        /// <summary>Runs after this module's route.</summary>
        public AfterPipeline After { get; set; }

        public Negotiator Negotiate
        {
            get { return new Negotiator(this, Context); }
        }

        public ViewRenderer View { get; private set; }

        public RouteBuilder Get
        {
            get { return new RouteBuilder("GET", this); }
        }

        public RouteBuilder Post
        {
            get { return new RouteBuilder("POST", this); }
        }

        public RouteBuilder Put
        {
            get { return new RouteBuilder("PUT", this); }
        }

        /// <summary>
        /// This stub has builders only for GET, POST, PUT and DELETE; Nancy's module also has Patch
        /// and Options.
        /// </summary>
        public RouteBuilder Delete
        {
            get { return new RouteBuilder("DELETE", this); }
        }

        internal IList<Route> Routes
        {
            get { return _routes; }
        }

        public class RouteBuilder
        {
            private readonly string _method;
            private readonly NancyModule _module;

            public RouteBuilder(string method, NancyModule module)
            {
                _method = method;
                _module = module;
            }

            public Func<dynamic, dynamic> this[string path]
            {
                set { _module._routes.Add(new Route(_method, _module.ModulePath, path, (parameters, token) => Task.FromResult<dynamic>(value(parameters)))); }
            }

            public Func<dynamic, CancellationToken, Task<dynamic>> this[string path, bool runAsync]
            {
                set { _module._routes.Add(new Route(_method, _module.ModulePath, path, value)); }
            }
        }

        public class ViewRenderer
        {
            private readonly NancyModule _module;

            public ViewRenderer(NancyModule module)
            {
                _module = module;
            }

            public Negotiator this[string viewName]
            {
                get { return this[viewName, null]; }
            }

            /// <summary>The view is named after the model's type, less a "Model" ending.</summary>
            public Negotiator this[dynamic model]
            {
                get
                {
                    string name = ((object)model).GetType().Name;
                    return this[name.EndsWith("Model") ? name.Substring(0, name.Length - 5) : name, model];
                }
            }

            public Negotiator this[string viewName, dynamic model]
            {
                get
                {
                    var negotiator = _module.Negotiate.WithView(viewName).WithModel(model);
                    negotiator.ViewOnly = true;
                    return negotiator;
                }
            }
        }
    }
}
