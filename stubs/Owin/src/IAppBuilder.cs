// Stand-in for Owin (no registry serves it): the app builder that chains OWIN
// middleware.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Owin
{
    public interface IAppBuilder
    {
        /// <summary>
        /// Adds a middleware: it is given the rest of the pipeline and returns the function that
        /// handles an OWIN environment.
        /// </summary>
        IAppBuilder Use(Func<Func<IDictionary<string, object>, Task>, Func<IDictionary<string, object>, Task>> middleware);
    }
}
