// Stand-in for Raven.Client.Document.DocumentStore, HiLoKeyGenerator and BulkInsertOperation of
// the RavenDB 2.5 client (no registry serves them): a store names a server URL and a default
// database, and hands out sessions, database commands and bulk inserts.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Client.Connection;
using Raven.Client.Indexes;

namespace Raven.Client.Document
{
    public class DocumentStore : IDocumentStore
    {
        static readonly Dictionary<string, SortedSet<string>> _indexNames = new Dictionary<string, SortedSet<string>>();
        static readonly Dictionary<string, HiLoKeyGenerator> _generators = new Dictionary<string, HiLoKeyGenerator>();

        string _url;
        string _connectionStringName;

        public DocumentStore()
        {
            Conventions = new DocumentConvention();
        }

        public string Url
        {
            get { return _url; }
            set { _url = value == null ? null : value.TrimEnd('/'); }
        }

        /// <summary>
        /// Reads Url (and Database, when given) from the named connection string of the
        /// application configuration, "Url=http://host:port[;Database=name]" or a plain URL.
        /// </summary>
        public string ConnectionStringName
        {
            get { return _connectionStringName; }
            set
            {
                _connectionStringName = value;
                var parser = ConnectionStringParser<RavenConnectionStringOptions>.FromConnectionStringName(value);
                parser.Parse();
                Url = parser.ConnectionStringOptions.Url;
                if (parser.ConnectionStringOptions.DefaultDatabase != null)
                {
                    DefaultDatabase = parser.ConnectionStringOptions.DefaultDatabase;
                }
            }
        }

        /// <summary>
        /// The database sessions and commands use; null is the system database.
        /// </summary>
        public string DefaultDatabase { get; set; }

        public DocumentConvention Conventions { get; private set; }

        public IDatabaseCommands DatabaseCommands
        {
            get { return new ServerClient(this, DefaultDatabase); }
        }

        /// <summary>
        /// Here Initialize only checks that a URL is set, while the real Initialize also sets up
        /// the store's request handling and key generation.
        /// </summary>
        public IDocumentStore Initialize()
        {
            if (string.IsNullOrEmpty(Url))
            {
                throw new ArgumentException("Document store URL cannot be empty");
            }
            return this;
        }

        public IDocumentSession OpenSession()
        {
            return OpenSession(DefaultDatabase);
        }

        public IDocumentSession OpenSession(string database)
        {
            return new DocumentSession(this, database);
        }

        public BulkInsertOperation BulkInsert(string database = null, BulkInsertOptions options = null)
        {
            return new BulkInsertOperation(this, database ?? DefaultDatabase, options ?? new BulkInsertOptions());
        }

        /// <summary>
        /// The real store sends the index definition to the server. Here the index is only
        /// registered with IndexRunner and its name recorded for the default database.
        /// </summary>
        public void ExecuteIndex(AbstractIndexCreationTask indexCreationTask)
        {
            if (indexCreationTask.Definition.Maps.Count == 0)
                throw new InvalidOperationException("Map is required to generate an index, you cannot create an index without a valid Map property (in index " + indexCreationTask.IndexName + ").");
            IndexRunner.Register(indexCreationTask);
            AddIndexName(DefaultDatabase, indexCreationTask.IndexName);
        }

        /// <summary>
        /// The real store sends the transformer to the server. Here only its name is recorded for
        /// the default database.
        /// </summary>
        public void ExecuteTransformer(AbstractTransformerCreationTask transformerCreationTask)
        {
            AddIndexName(DefaultDatabase, transformerCreationTask.TransformerName);
        }

        /// <summary>
        /// Disposing does nothing in this stub, while the real DocumentStore releases the
        /// connections and caches it holds.
        /// </summary>
        public void Dispose()
        {
        }

        string IndexKey(string database)
        {
            return (Url + "|" + database).ToLowerInvariant();
        }

        void AddIndexName(string database, string name)
        {
            lock (_indexNames)
            {
                SortedSet<string> names;
                if (!_indexNames.TryGetValue(IndexKey(database), out names))
                {
                    names = new SortedSet<string>(StringComparer.OrdinalIgnoreCase) { IndexRunner.DocumentsByEntityName };
                    _indexNames.Add(IndexKey(database), names);
                }
                names.Add(name);
            }
        }

        /// <summary>
        /// The indexes and transformers executed against a database, with the built-in one.
        /// </summary>
        internal List<string> IndexNames(string database)
        {
            lock (_indexNames)
            {
                SortedSet<string> names;
                return _indexNames.TryGetValue(IndexKey(database), out names) ? names.ToList() : new List<string> { IndexRunner.DocumentsByEntityName };
            }
        }

        internal void RemoveIndexName(string database, string name)
        {
            lock (_indexNames)
            {
                SortedSet<string> names;
                if (_indexNames.TryGetValue(IndexKey(database), out names))
                {
                    names.Remove(name);
                }
            }
        }

        /// <summary>
        /// A new key "{prefix}/{n}" for an entity of the type, n from the server's hilo numbers
        /// (and the server prefix, when one is set).
        /// </summary>
        internal string GenerateKey(string database, Type type)
        {
            var prefix = DocumentConvention.KeyPrefix(type);
            HiLoKeyGenerator generator;
            lock (_generators)
            {
                var key = (Url + "|" + database + "|" + prefix).ToLowerInvariant();
                if (!_generators.TryGetValue(key, out generator))
                {
                    generator = new HiLoKeyGenerator(prefix, 32);
                    _generators.Add(key, generator);
                }
            }
            string serverPrefix;
            var id = generator.NextId(new ServerClient(this, database), out serverPrefix);
            return prefix + "/" + serverPrefix + id;
        }
    }

    /// <summary>
    /// Hands out numbers of a tag from ranges of capacity reserved on the server, so every
    /// client numbering the tag gets different numbers.
    /// </summary>
    public class HiLoKeyGenerator
    {
        readonly string _tag;
        readonly int _capacity;
        readonly object _sync = new object();
        long _next = 1;
        long _high;
        string _serverPrefix = string.Empty;

        public HiLoKeyGenerator(string tag, int capacity)
        {
            _tag = tag;
            _capacity = capacity;
        }

        public long NextId(IDatabaseCommands databaseCommands)
        {
            string serverPrefix;
            return NextId(databaseCommands, out serverPrefix);
        }

        internal long NextId(IDatabaseCommands databaseCommands, out string serverPrefix)
        {
            lock (_sync)
            {
                if (_next > _high)
                {
                    // The real generator works through any IDatabaseCommands. This one throws
                    // InvalidCastException for anything other than ServerClient.
                    var range = ((ServerClient)databaseCommands).NextHilo(_tag, _capacity);
                    _next = (long)range["Low"];
                    _high = (long)range["High"];
                    _serverPrefix = (string)range["Prefix"];
                }
                serverPrefix = _serverPrefix;
                return _next++;
            }
        }
    }

    /// <summary>
    /// Stores entities straight to the server in batches, untracked; an existing key is
    /// overwritten.
    /// </summary>
    public class BulkInsertOperation : IDisposable
    {
        readonly DocumentStore _store;
        readonly string _database;
        readonly BulkInsertOptions _options;
        readonly List<JObject> _pending = new List<JObject>();

        internal BulkInsertOperation(DocumentStore store, string database, BulkInsertOptions options)
        {
            _store = store;
            _database = database;
            _options = options;
        }

        public string Store(object entity)
        {
            var key = Identity.Get(entity);
            if (string.IsNullOrEmpty(key))
            {
                key = _store.GenerateKey(_database, entity.GetType());
                Identity.Set(entity, key);
            }
            var document = DocumentSession.ToJson(entity);
            document["@metadata"] = DocumentSession.NewMetadata(entity.GetType());
            _pending.Add(ServerClient.PutCommand(key, document));
            if (_pending.Count >= Math.Max(1, _options.BatchSize))
            {
                Flush();
            }
            return key;
        }

        void Flush()
        {
            new ServerClient(_store, _database).Batch(_pending);
            _pending.Clear();
        }

        public void Dispose()
        {
            Flush();
        }
    }
}
