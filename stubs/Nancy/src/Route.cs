// Stand-in for Nancy 1.x (no registry serves it): route patterns with literal segments and {name},
// {name?} and {name*} captures, matched without regard to case; literals beat captures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nancy
{
    internal class Route
    {
        private readonly string[] _segments;

        public Route(string method, string modulePath, string path, Func<dynamic, CancellationToken, Task<dynamic>> action)
        {
            Method = method;
            Action = action;
            _segments = Split(modulePath + "/" + path);
        }

        public string Method { get; private set; }

        public Func<dynamic, CancellationToken, Task<dynamic>> Action { get; private set; }

        internal static string[] Split(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns the score of the match (higher is more specific), or -1, and fills the captures.
        /// </summary>
        public int Match(string[] path, DynamicDictionary parameters)
        {
            return Match(path, 0, 0, parameters);
        }

        private int Match(string[] path, int p, int s, DynamicDictionary parameters)
        {
            if (s == _segments.Length)
            {
                return p == path.Length ? 0 : -1;
            }

            var segment = _segments[s];
            if (!(segment.StartsWith("{") && segment.EndsWith("}")))
            {
                if (p < path.Length && string.Equals(segment, path[p], StringComparison.OrdinalIgnoreCase))
                {
                    var rest = Match(path, p + 1, s + 1, parameters);
                    return rest < 0 ? -1 : rest + 100;
                }

                return -1;
            }

            // The text between the braces is taken whole as the name, so {id:int} captures any
            // segment as "id:int" and {page?1} becomes a required capture named "page?1"; Nancy
            // reads these as a typed constraint and an optional capture with a default.
            var name = segment.Substring(1, segment.Length - 2);
            if (name.EndsWith("*"))
            {
                // Greedy: takes one or more segments, leaving as many as the rest of the pattern needs.
                for (var end = path.Length; end > p; end--)
                {
                    var rest = Match(path, end, s + 1, parameters);
                    if (rest >= 0)
                    {
                        parameters[name.TrimEnd('*')] = string.Join("/", path.Skip(p).Take(end - p));
                        return rest + 1;
                    }
                }

                return -1;
            }

            if (name.EndsWith("?"))
            {
                name = name.TrimEnd('?');
                if (p < path.Length)
                {
                    var rest = Match(path, p + 1, s + 1, parameters);
                    if (rest >= 0)
                    {
                        parameters[name] = path[p];
                        return rest + 10;
                    }
                }

                return Match(path, p, s + 1, parameters);
            }

            if (p < path.Length)
            {
                var rest = Match(path, p + 1, s + 1, parameters);
                if (rest >= 0)
                {
                    parameters[name] = path[p];
                    return rest + 10;
                }
            }

            return -1;
        }
    }

    /// <summary>The routes of every module, as found once from module instances.</summary>
    internal class RouteTable
    {
        private readonly List<Entry> _entries = new List<Entry>();

        public void Add(Type moduleType, NancyModule module)
        {
            for (var i = 0; i < module.Routes.Count; i++)
            {
                _entries.Add(new Entry { ModuleType = moduleType, Index = i, Route = module.Routes[i] });
            }
        }

        /// <summary>The best match for the method and path, or null.</summary>
        public Entry Resolve(string method, string path, out DynamicDictionary parameters)
        {
            var segments = Route.Split(path);
            Entry best = null;
            var bestScore = -1;
            parameters = null;

            // Methods are compared exactly, so a HEAD request matches no GET route and gets null
            // here; Nancy answers HEAD from GET routes.
            foreach (var entry in _entries.Where(e => e.Route.Method == method))
            {
                var captures = new DynamicDictionary();
                var score = entry.Route.Match(segments, captures);
                if (score > bestScore)
                {
                    best = entry;
                    bestScore = score;
                    parameters = captures;
                }
            }

            return best;
        }

        internal class Entry
        {
            public Type ModuleType;
            public int Index;
            public Route Route;
        }
    }
}
