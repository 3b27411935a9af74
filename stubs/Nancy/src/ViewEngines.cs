// Stand-in for Nancy 1.x (no registry serves it): views are located through the view location
// conventions and served as they are written (static HTML).
using System;
using System.IO;
using System.Linq;

namespace Nancy.ViewEngines
{
    public class ViewLocationContext
    {
        public string ModulePath { get; set; }

        /// <summary>The module's class name less its "Module" ending.</summary>
        public string ModuleName { get; set; }
    }

    internal static class ViewRendering
    {
        /// <summary>
        /// Only these endings are tried, the bare name first. Nancy instead tries the extensions of
        /// its registered view engines.
        /// </summary>
        private static readonly string[] Extensions = { string.Empty, ".html", ".htm" };

        public static Response Render(NancyModule module, NancyContext context, string viewName, object model)
        {
            var name = module.GetType().Name;
            var locationContext = new ViewLocationContext
            {
                ModulePath = module.ModulePath,
                ModuleName = name.EndsWith("Module") ? name.Substring(0, name.Length - 6) : name
            };

            var root = AppDomain.CurrentDomain.BaseDirectory;
            var file = context.Bootstrapper.Conventions.ViewLocationConventions
                .Select(convention => (string)convention(viewName, model, locationContext))
                .Where(location => location != null)
                .SelectMany(location => Extensions.Select(extension => Path.Combine(root, location.Replace('\\', '/') + extension)))
                .FirstOrDefault(File.Exists);

            if (file == null)
            {
                throw new InvalidOperationException(string.Format("Unable to locate view '{0}' for module {1}.", viewName, module.GetType().FullName));
            }

            // The model serves only the location conventions. Nothing is rendered with it.
            return new Response
            {
                ContentType = "text/html",
                Contents = stream =>
                {
                    using (var content = File.OpenRead(file))
                    {
                        content.CopyTo(stream);
                    }
                }
            };
        }
    }
}
