// Stand-in for Nancy 1.x (no registry serves it): the state of one request as it passes the pipelines.
using System.Collections.Generic;
using Nancy.TinyIoc;

namespace Nancy
{
    public class NancyContext
    {
        public NancyContext()
        {
            Items = new Dictionary<string, object>();
        }

        public Request Request { get; set; }

        public Response Response { get; set; }

        /// <summary>Lives for the whole request.</summary>
        public IDictionary<string, object> Items { get; private set; }

        /// <summary>The request's child container, for building validators.</summary>
        internal TinyIoCContainer Container { get; set; }

        internal DefaultNancyBootstrapper Bootstrapper { get; set; }

        /// <summary>The captures of the matched route.</summary>
        internal DynamicDictionary Parameters { get; set; }
    }
}
