// Stand-in for the indexing of the RavenDB 2.5 server (no registry serves it): the entries of an
// index are computed in the client by running its maps over the documents of their collections
// and its reduce over the map results. Collections are cached per server, database and
// collection and refreshed when the server's etag for the collection changes; index entries are
// recomputed only when one of their collections changed, so indexes are never stale.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Raven.Client.Connection;
using Raven.Client.Indexes;

namespace Raven.Client.Document
{
    internal static class IndexRunner
    {
        public const string DocumentsByEntityName = "Raven/DocumentsByEntityName";

        class Snapshot
        {
            public long Etag;
            public List<Row> Rows;
        }

        class Entries
        {
            public string Etags;
            public List<Row> Rows;
        }

        static readonly ConcurrentDictionary<string, Snapshot> _collections = new ConcurrentDictionary<string, Snapshot>();
        static readonly ConcurrentDictionary<string, Entries> _entries = new ConcurrentDictionary<string, Entries>();
        static readonly ConcurrentDictionary<string, Func<IEnumerable<object>, IEnumerable>> _compiled = new ConcurrentDictionary<string, Func<IEnumerable<object>, IEnumerable>>();
        static readonly ConcurrentDictionary<string, Type> _names = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static void Register(AbstractIndexCreationTask index)
        {
            _names[index.IndexName] = index.GetType();
        }

        /// <summary>
        /// The index class of a name: one registered by ExecuteIndex, else the loaded class whose
        /// name it is (Company/Search is Company_Search).
        /// </summary>
        public static AbstractIndexCreationTask Find(string name)
        {
            Type type;
            if (!_names.TryGetValue(name, out type))
            {
                var className = name.Replace("/", "_");
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a =>
                    {
                        try
                        {
                            return a.GetTypes();
                        }
                        catch (System.Reflection.ReflectionTypeLoadException e)
                        {
                            return e.Types.Where(t => t != null).ToArray();
                        }
                    })
                    .FirstOrDefault(t => typeof(AbstractIndexCreationTask).IsAssignableFrom(t) && !t.IsAbstract
                        && string.Equals(t.Name, className, StringComparison.OrdinalIgnoreCase) && t.GetConstructor(Type.EmptyTypes) != null);
                if (type == null)
                {
                    throw new InvalidOperationException("Could not find index named: " + name);
                }
            }
            return (AbstractIndexCreationTask)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Compiles a map, reduce or transform (made null-safe) into a function over objects.
        /// </summary>
        public static Func<IEnumerable<object>, IEnumerable> Compile(Type owner, Type elementType, LambdaExpression lambda, string part = "transform")
        {
            return _compiled.GetOrAdd(owner.AssemblyQualifiedName + "|" + part, _ =>
            {
                var parameter = Expression.Parameter(typeof(IEnumerable<object>), "items");
                var cast = Expression.Call(typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(elementType), parameter);
                var body = Expression.Invoke(NullSafe.Rewrite(lambda), cast);
                return Expression.Lambda<Func<IEnumerable<object>, IEnumerable>>(body, parameter).Compile();
            });
        }

        public static List<Row> SourceRows(ServerClient commands, QuerySource source)
        {
            return source.Index == null
                ? Collection(commands, DocumentConvention.TypeTagName(source.EntityType)).Rows
                : IndexRows(commands, source.Index);
        }

        /// <summary>
        /// The entries of an index by name, for the set-based operations. The built-in
        /// Raven/DocumentsByEntityName has one entry (field Tag) per document of any collection,
        /// leaving out the system documents (keys under Raven/), which RavenDB never indexes.
        /// </summary>
        public static List<Row> RowsOf(ServerClient commands, string indexName)
        {
            if (string.Equals(indexName, DocumentsByEntityName, StringComparison.OrdinalIgnoreCase))
            {
                return commands.StartsWith(string.Empty)
                    .Where(d => d["@metadata"]["Raven-Entity-Name"] != null && !((string)d["@metadata"]["@id"]).StartsWith("Raven/", StringComparison.OrdinalIgnoreCase))
                    .Select(d => new Row
                    {
                        Fields = new JObject { { "Tag", d["@metadata"]["Raven-Entity-Name"] } },
                        Key = (string)d["@metadata"]["@id"],
                        Document = d,
                    })
                    .ToList();
            }
            return IndexRows(commands, Find(indexName));
        }

        static Snapshot Collection(ServerClient commands, string name)
        {
            var cacheKey = commands.Url + "|" + commands.Database + "|" + name.ToLowerInvariant();
            Snapshot cached;
            _collections.TryGetValue(cacheKey, out cached);
            var answer = commands.Collection(name, cached == null ? (long?)null : cached.Etag);
            var etag = (long)answer["Etag"];
            if (cached != null && cached.Etag == etag)
            {
                return cached;
            }
            var snapshot = new Snapshot
            {
                Etag = etag,
                Rows = answer["Docs"].Cast<JObject>()
                    .Select(d => new Row { Fields = d, Key = (string)d["@metadata"]["@id"], Document = d })
                    .ToList(),
            };
            _collections[cacheKey] = snapshot;
            return snapshot;
        }

        static List<Row> IndexRows(ServerClient commands, AbstractIndexCreationTask index)
        {
            var definition = index.Definition;
            var sources = definition.Maps.Select(m => Collection(commands, DocumentConvention.TypeTagName(m.Item1))).ToList();
            var etags = string.Join(",", sources.Select(s => s.Etag));
            var cacheKey = commands.Url + "|" + commands.Database + "|" + index.GetType().AssemblyQualifiedName;
            Entries cached;
            if (_entries.TryGetValue(cacheKey, out cached) && cached.Etags == etags)
            {
                return cached.Rows;
            }

            var rows = new List<Row>();
            for (var i = 0; i < definition.Maps.Count; i++)
            {
                var documentType = definition.Maps[i].Item1;
                var map = Compile(index.GetType(), documentType, definition.Maps[i].Item2, "map" + i);
                foreach (var source in sources[i].Rows)
                {
                    try
                    {
                        var entity = DocumentSession.Deserialize(source.Key, source.Document, documentType);
                        foreach (var output in map(new[] { entity }))
                        {
                            rows.Add(new Row { Fields = JsonHelper.ToJObject(output), Key = source.Key, Document = source.Document });
                        }
                    }
                    catch (Exception)
                    {
                        // As in Raven, a document the map fails on is left out of the index.
                    }
                }
            }

            if (definition.Reduce != null)
            {
                var reduce = Compile(index.GetType(), definition.ReduceResultType, definition.Reduce, "reduce");
                var inputs = rows.Select(r => JsonHelper.Convert(r.Fields, definition.ReduceResultType)).ToList();
                rows = reduce(inputs).Cast<object>().Select(o => new Row { Fields = JsonHelper.ToJObject(o) }).ToList();
            }

            _entries[cacheKey] = new Entries { Etags = etags, Rows = rows };
            return rows;
        }
    }
}
