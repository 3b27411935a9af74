// Stand-in for the document session of the RavenDB 2.5 client (no registry serves it): a unit of
// work with an identity map. Entities loaded, queried or stored through it are tracked by key,
// and SaveChanges writes the new, changed and deleted ones to the server in one batch.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Abstractions.Linq;
using Raven.Client.Connection;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using Raven.Json.Linq;

namespace Raven.Client.Document
{
    /// <summary>
    /// The key of an entity lives in its string Id property, when it has one.
    /// </summary>
    internal static class Identity
    {
        static readonly ConcurrentDictionary<Type, PropertyInfo> _properties = new ConcurrentDictionary<Type, PropertyInfo>();

        public static PropertyInfo Property(Type type)
        {
            return _properties.GetOrAdd(type, t =>
            {
                var property = t.GetProperty("Id", BindingFlags.Public | BindingFlags.Instance);
                return property != null && property.PropertyType == typeof(string) && property.CanRead ? property : null;
            });
        }

        public static string Get(object entity)
        {
            var property = Property(entity.GetType());
            return property == null ? null : (string)property.GetValue(entity);
        }

        public static void Set(object entity, string key)
        {
            var property = Property(entity.GetType());
            if (property != null && property.CanWrite)
            {
                property.SetValue(entity, key);
            }
        }
    }

    internal class DocumentSession : IDocumentSession, ISyncAdvancedSessionOperation
    {
        class Entry
        {
            public string Key;
            public object Entity;
            public JObject Original;
            public JObject Metadata;
            public bool IsNew;
        }

        class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }

        readonly DocumentStore _store;
        readonly string _database;
        readonly Dictionary<string, Entry> _byKey = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<object, Entry> _byEntity = new Dictionary<object, Entry>(new ReferenceComparer());
        readonly HashSet<string> _deleted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public DocumentSession(DocumentStore store, string database)
        {
            _store = store;
            _database = database;
            Commands = new ServerClient(store, database);
            // The real client throws InvalidOperationException once a session sends more requests
            // than this number; this stub never reads the value.
            MaxNumberOfRequestsPerSession = 30;
        }

        internal ServerClient Commands { get; private set; }

        public ISyncAdvancedSessionOperation Advanced
        {
            get { return this; }
        }

        public IDocumentStore DocumentStore
        {
            get { return _store; }
        }

        /// <summary>
        /// Kept for the callers; no limit is enforced.
        /// </summary>
        public int MaxNumberOfRequestsPerSession { get; set; }

        public IRavenQueryable<T> Query<T>()
        {
            return new RavenQueryable<T>(new RavenQueryProvider(this, new QuerySource { EntityType = typeof(T) }), null);
        }

        public IRavenQueryable<T> Query<T>(string indexName)
        {
            return new RavenQueryable<T>(new RavenQueryProvider(this, new QuerySource { EntityType = typeof(T), Index = IndexRunner.Find(indexName) }), null);
        }

        public IRavenQueryable<T> Query<T, TIndexCreator>() where TIndexCreator : AbstractIndexCreationTask, new()
        {
            return new RavenQueryable<T>(new RavenQueryProvider(this, new QuerySource { EntityType = typeof(T), Index = new TIndexCreator() }), null);
        }

        /// <summary>
        /// The tracked entity of the key, else the stored document; null when there is none (or
        /// the key is empty or deleted in this session).
        /// </summary>
        public T Load<T>(string id)
        {
            if (string.IsNullOrEmpty(id) || _deleted.Contains(id))
            {
                return default(T);
            }
            Entry entry;
            if (_byKey.TryGetValue(id, out entry) && entry.Entity is T)
            {
                return (T)entry.Entity;
            }
            var document = Commands.GetDocument(id);
            return document == null ? default(T) : (T)MaterializeDocument((string)document["@metadata"]["@id"], document, typeof(T), true);
        }

        public T[] Load<T>(IEnumerable<string> ids)
        {
            var keys = ids.ToList();
            var missing = keys.Where(k => !string.IsNullOrEmpty(k) && !_deleted.Contains(k) && !(_byKey.ContainsKey(k) && _byKey[k].Entity is T))
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var documents = Commands.GetDocuments(missing);
            var found = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < missing.Count; i++)
            {
                found[missing[i]] = documents[i];
            }
            return keys.Select(k =>
            {
                JObject document;
                if (string.IsNullOrEmpty(k) || _deleted.Contains(k))
                {
                    return default(T);
                }
                if (_byKey.ContainsKey(k) && _byKey[k].Entity is T)
                {
                    return (T)_byKey[k].Entity;
                }
                return found.TryGetValue(k, out document) && document != null
                    ? (T)MaterializeDocument((string)document["@metadata"]["@id"], document, typeof(T), true)
                    : default(T);
            }).ToArray();
        }

        public T Load<T>(ValueType id)
        {
            return Load<T>(_store.Conventions.DefaultFindFullDocumentKeyFromNonStringIdentifier(id, typeof(T)));
        }

        public void Store(object entity)
        {
            Store(entity, null);
        }

        /// <summary>
        /// Tracks the entity as new under the given key, its Id, or a new hilo key (which is
        /// written to its Id).
        /// </summary>
        public void Store(object entity, string id)
        {
            if (_byEntity.ContainsKey(entity))
            {
                return;
            }
            var key = id ?? Identity.Get(entity);
            if (string.IsNullOrEmpty(key))
            {
                key = _store.GenerateKey(_database, entity.GetType());
            }
            Identity.Set(entity, key);

            Entry existing;
            if (_byKey.TryGetValue(key, out existing))
            {
                // The real client throws NonUniqueObjectException here, not
                // InvalidOperationException, so a catch written for one of the two types sees a
                // different exception in this stub.
                throw new InvalidOperationException("Attempted to associate a different object with id '" + key + "'.");
            }
            _deleted.Remove(key);
            Track(key, entity, NewMetadata(entity.GetType()), true);
        }

        public void Delete<T>(T entity)
        {
            Entry entry;
            if (_byEntity.TryGetValue(entity, out entry))
            {
                Untrack(entry);
                _deleted.Add(entry.Key);
                return;
            }
            // Here an untracked entity is still deleted by its string Id; the real client throws
            // InvalidOperationException for any instance the session does not track, whatever its
            // Id.
            var key = Identity.Get(entity);
            if (key == null)
            {
                throw new InvalidOperationException(entity + " is not associated with the session, cannot delete unknown entity instance");
            }
            _deleted.Add(key);
        }

        public void SaveChanges()
        {
            var commands = _deleted.Select(ServerClient.DeleteCommand).ToList();
            var saved = new List<Tuple<Entry, JObject>>();
            foreach (var entry in _byKey.Values)
            {
                var json = ToJson(entry.Entity);
                if (entry.IsNew || !JToken.DeepEquals(json, entry.Original))
                {
                    var document = (JObject)json.DeepClone();
                    document["@metadata"] = entry.Metadata.DeepClone();
                    commands.Add(ServerClient.PutCommand(entry.Key, document));
                    saved.Add(Tuple.Create(entry, json));
                }
            }
            Commands.Batch(commands);
            foreach (var save in saved)
            {
                save.Item1.Original = save.Item2;
                save.Item1.IsNew = false;
            }
            _deleted.Clear();
        }

        public IEnumerator<StreamResult<T>> Stream<T>(IQueryable<T> query)
        {
            var provider = (RavenQueryProvider)query.Provider;
            return new QueryRun(provider, query.Expression).Results(true)
                .Select(r => new StreamResult<T> { Key = r.Key, Document = (T)r.Value })
                .GetEnumerator();
        }

        /// <summary>
        /// The documents whose keys start with the prefix (without regard to case), untracked.
        /// </summary>
        public IEnumerator<StreamResult<T>> Stream<T>(string startsWith, string matches = null, int start = 0, int pageSize = int.MaxValue)
        {
            // The matches argument is ignored in this stub, while the real client keeps only keys
            // whose remainder fits that wildcard pattern; this stub also reads the whole page into
            // a list before returning it, where the real client streams results as they arrive.
            return Commands.StartsWith(startsWith).Skip(start).Take(pageSize)
                .Select(d =>
                {
                    var key = (string)d["@metadata"]["@id"];
                    return new StreamResult<T> { Key = key, Document = (T)MaterializeDocument(key, d, typeof(T), false) };
                })
                .ToList()
                .GetEnumerator();
        }

        public IDocumentQuery<T> LuceneQuery<T, TIndexCreator>() where TIndexCreator : AbstractIndexCreationTask, new()
        {
            return new DocumentQuery<T>(this, new TIndexCreator());
        }

        public void Evict<T>(T entity)
        {
            Entry entry;
            if (_byEntity.TryGetValue(entity, out entry))
            {
                Untrack(entry);
            }
        }

        public void Clear()
        {
            _byKey.Clear();
            _byEntity.Clear();
            _deleted.Clear();
        }

        public void Dispose()
        {
        }

        void Track(string key, object entity, JObject metadata, bool isNew)
        {
            var entry = new Entry { Key = key, Entity = entity, Metadata = metadata, IsNew = isNew, Original = isNew ? null : ToJson(entity) };
            _byKey[key] = entry;
            _byEntity[entity] = entry;
        }

        void Untrack(Entry entry)
        {
            _byKey.Remove(entry.Key);
            _byEntity.Remove(entry.Entity);
        }

        internal static JObject NewMetadata(Type type)
        {
            return new JObject
            {
                { "Raven-Entity-Name", DocumentConvention.TypeTagName(type) },
                { "Raven-Clr-Type", DocumentConvention.ClrTypeName(type) },
            };
        }

        /// <summary>
        /// The document JSON of an entity: its members as stored (Raven's JsonIgnore honoured,
        /// enums by name), without the Id, which is the document key.
        /// </summary>
        internal static JObject ToJson(object entity)
        {
            var dynamicJson = entity as IDynamicJsonObject;
            if (dynamicJson != null)
            {
                return (JObject)dynamicJson.Inner.Token.DeepClone();
            }
            var json = JsonHelper.ToJObject(entity);
            if (Identity.Property(entity.GetType()) != null)
            {
                json.Remove("Id");
            }
            return json;
        }

        /// <summary>
        /// A document as an object of its stored CLR type when that is (or derives from) the type
        /// asked for, else as the type asked for, with its key in Id.
        /// </summary>
        internal static object Deserialize(string key, JObject document, Type type)
        {
            var clrType = DocumentConvention.ResolveClrType((string)document["@metadata"]["Raven-Clr-Type"]);
            var target = clrType != null && type.IsAssignableFrom(clrType) ? clrType : type;
            var entity = document.ToObject(target, DocumentConvention.DocumentSerializer);
            Identity.Set(entity, key);
            return entity;
        }

        /// <summary>
        /// The object for a document read by a load or a query. An entity of the document's own
        /// type is tracked (the tracked instance is returned when there is one); as object, a
        /// document whose CLR type is unknown comes back as a DynamicJsonObject; read as another
        /// type it is converted member by member and not tracked.
        /// </summary>
        internal object MaterializeDocument(string key, JObject document, Type requested, bool track)
        {
            Entry entry;
            if (track && _byKey.TryGetValue(key, out entry) && requested.IsInstanceOfType(entry.Entity))
            {
                return entry.Entity;
            }

            var metadata = (JObject)document["@metadata"];
            var clrType = DocumentConvention.ResolveClrType((string)metadata["Raven-Clr-Type"]);
            var target = requested == typeof(object) || (clrType != null && requested.IsAssignableFrom(clrType)) ? clrType : requested;

            object entity;
            bool isEntity;
            if (target == null)
            {
                var data = (JObject)document.DeepClone();
                data.Remove("@metadata");
                entity = new DynamicJsonObject(new RavenJObject(data));
                isEntity = true;
            }
            else
            {
                isEntity = clrType != null ? target == clrType : string.Equals(DocumentConvention.TypeTagName(target), (string)metadata["Raven-Entity-Name"], StringComparison.OrdinalIgnoreCase);
                entity = document.ToObject(target, isEntity ? DocumentConvention.DocumentSerializer : DocumentConvention.LenientSerializer);
                Identity.Set(entity, key);
            }

            if (track && isEntity && !_byKey.ContainsKey(key) && !_deleted.Contains(key))
            {
                var kept = (JObject)metadata.DeepClone();
                kept.Remove("@id");
                kept.Remove("Last-Modified");
                Track(key, entity, kept, false);
            }
            return entity;
        }
    }

    /// <summary>
    /// Advanced.LuceneQuery: Lucene clauses over an index, counted or read as documents.
    /// </summary>
    internal class DocumentQuery<T> : IDocumentQuery<T>
    {
        readonly DocumentSession _session;
        readonly AbstractIndexCreationTask _index;
        readonly List<string> _clauses = new List<string>();

        public DocumentQuery(DocumentSession session, AbstractIndexCreationTask index)
        {
            _session = session;
            _index = index;
        }

        public IDocumentQuery<T> Where(string whereClause)
        {
            _clauses.Add(whereClause);
            return this;
        }

        List<Row> Rows()
        {
            var filter = LuceneQuery.Parse(string.Join(" ", _clauses), QueryOperator.Or);
            var rows = IndexRunner.SourceRows(_session.Commands, new QuerySource { EntityType = typeof(T), Index = _index }).Where(filter);
            if (_index.Definition.Reduce == null)
            {
                rows = rows.GroupBy(r => r.Key, StringComparer.OrdinalIgnoreCase).Select(g => g.First());
            }
            return rows.ToList();
        }

        public QueryResult QueryResult
        {
            get { return new QueryResult { TotalResults = Rows().Count }; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Rows().Select(r => r.Key == null
                    ? (T)JsonHelper.Convert(r.Fields, typeof(T))
                    : (T)_session.MaterializeDocument(r.Key, r.Document, typeof(T), true))
                .ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
