// Stand-in for Nancy 1.x (no registry serves it): static content directories and view location
// conventions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Nancy.ViewEngines;

namespace Nancy.Conventions
{
    public class NancyConventions
    {
        public NancyConventions()
        {
            StaticContentsConventions = new List<Func<NancyContext, string, Response>>();
            ViewLocationConventions = new List<Func<string, dynamic, ViewLocationContext, string>>
            {
                (viewName, model, context) => "views/" + context.ModuleName + "/" + viewName,
                (viewName, model, context) => "views/" + viewName
            };
        }

        /// <summary>Each takes the context and the root path and returns a response, or null.</summary>
        public IList<Func<NancyContext, string, Response>> StaticContentsConventions { get; set; }

        /// <summary>Each gives a view path, relative to the root, for a view name.</summary>
        public IList<Func<string, dynamic, ViewLocationContext, string>> ViewLocationConventions { get; set; }
    }

    public static class StaticContentConventionBuilder
    {
        /// <summary>Serves GET requests under the requested path from the content folder.</summary>
        public static Func<NancyContext, string, Response> AddDirectory(string requestedPath, string contentPath)
        {
            var prefix = "/" + requestedPath.Trim('/') + "/";

            return (context, root) =>
            {
                var path = context.Request.Path;
                if (context.Request.Method != "GET" || !path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                var folder = Path.GetFullPath(Path.Combine(root, contentPath));
                var file = Path.GetFullPath(Path.Combine(folder, path.Substring(prefix.Length)));
                if (!file.StartsWith(folder + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    return null;
                }

                return new Response
                {
                    ContentType = MimeMapping.GetMimeMapping(file),
                    Contents = stream =>
                    {
                        using (var content = File.OpenRead(file))
                        {
                            content.CopyTo(stream);
                        }
                    }
                };
            };
        }
    }
}
