/*
 * Holds module configurations, each paired with a RavenDB store, and prepares their databases on
 * the server. Add makes entries that name the same database share the first entry's store.
 * Initialize must run before CreateTemporaryDocumentStore or DeleteDatabase, because it creates
 * the server-level store they use. It then goes through the entries in list order: it creates each
 * database if it is missing, initializes the entry's store and builds its indexes. Lookups by
 * module path fall back to the entry whose path is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RalmeVia.Config;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Extensions;
using NLog;
using RalmeVia.Utils;

namespace RalmeVia.Data
{
    public class DocumentStoreCollection : IList<DocumentStoreConfig>
    {
        private static readonly Logger _nlog = LogManager.GetLogger("Server");

        /// <summary>
        /// List order is kept, and every lookup returns the first match.
        /// </summary>
        private List<DocumentStoreConfig> _documentStores;
        /// <summary>
        /// Null until Initialize runs. It is built from the "Raven" connection string with no
        /// default database.
        /// </summary>
        private DocumentStore _systemDocStore;

        public DocumentStoreCollection()
        {
            _documentStores = new List<DocumentStoreConfig>();
        }

        public IEnumerator<DocumentStoreConfig> GetEnumerator()
        {
            return _documentStores.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// If an entry already uses the same database name, the new config is stored with that
        /// entry's Store instead of its own, so both modules use one store. Insert and the indexer
        /// setter skip this check.
        /// </summary>
        public void Add(DocumentStoreConfig item)
        {
            var existing = _documentStores.FirstOrDefault(d => d.Config.Database == item.Config.Database);
            if (existing != null)
            {
                item = new DocumentStoreConfig()
                {
                    Config = item.Config,
                    Store = existing.Store,
                };
            }

            _documentStores.Add(item);
        }

        public void Clear()
        {
            _documentStores.Clear();
        }

        public bool Contains(DocumentStoreConfig item)
        {
            return _documentStores.Contains(item);
        }

        public void CopyTo(DocumentStoreConfig[] array, int arrayIndex)
        {
            _documentStores.CopyTo(array, arrayIndex);
        }

        public bool Remove(DocumentStoreConfig item)
        {
            return _documentStores.Remove(item);
        }

        public int Count { get { return _documentStores.Count; } }

        /// <summary>
        /// Nothing in this class assigns it, so it stays false.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        public int IndexOf(DocumentStoreConfig item)
        {
            return _documentStores.IndexOf(item);
        }

        public void Insert(int index, DocumentStoreConfig item)
        {
            _documentStores.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _documentStores.RemoveAt(index);
        }

        public DocumentStoreConfig this[int index]
        {
            get { return _documentStores[index]; }
            set { _documentStores[index] = value; }
        }

        /// <summary>
        /// Entries are prepared one at a time. An exception that is not retried ends the loop, and
        /// later entries are left unprepared.
        /// </summary>
        public void Initialize()
        {
            _systemDocStore = new DocumentStore()
            {
                ConnectionStringName = "Raven",
            };
            _systemDocStore.Initialize();

            foreach (var d in _documentStores)
            {
                CreateDbAndIndexes(_systemDocStore, d);
            }
        }

        /// <summary>
        /// Creates a database named from a random file name with its dot removed, keeps its data
        /// under a "NorraRa" folder in the temp directory, and returns a store already initialized
        /// for it. The caller owns the store.
        /// </summary>
        public DocumentStore CreateTemporaryDocumentStore()
        {
            var tempName = Path.GetRandomFileName().Replace(".", string.Empty);
            var tempPath = Path.Combine(Path.GetTempPath(), "NorraRa");
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }

            _systemDocStore.DatabaseCommands.CreateDatabase(new DatabaseDocument
            {
                Id = tempName,
                Settings = new Dictionary<string, string>
                {
                    {"Raven/DataDir", Path.Combine(tempPath, tempName)}
                }
            });

            var tempStore = new DocumentStore
            {
                ConnectionStringName = "Raven",
                DefaultDatabase = tempName,
            };
            tempStore.Initialize();

            return tempStore;
        }

        public void DeleteDatabase(string databaseName)
        {
            var databaseCommands = _systemDocStore.DatabaseCommands;
            var deleteUrl = string.Format("/admin/databases/{0}?hard-delete=true", databaseName);

            // The delete request goes through the system database's client. If that client is not
            // a ServerClient, the cast gives null and the method throws.
            var systemServerClient = databaseCommands.ForSystemDatabase() as ServerClient;
            if (systemServerClient == null)
            {
                throw new ApplicationException("Unable to create create a client to delete the database.");
            }

            systemServerClient.CreateRequest("DELETE", deleteUrl, false)
                .ExecuteRequest();
        }

        /// <summary>
        /// Retries on InvalidOperationException. Since attempt is incremented on each failure and
        /// the exception is rethrown once it exceeds 6, up to seven tries run, with 5-second pauses
        /// and about 30 seconds of waiting in all. Any other exception is logged and rethrown at
        /// once.
        /// </summary>
        static void CreateDbAndIndexes(DocumentStore systemDocStore, DocumentStoreConfig config)
        {
            var database = config.Config.Database;
            LogConsole(string.Format("Creating {0}.", database));

            var attempt = 0;

            while (true)
            {
                try
                {
                    // A null result for the database's "Raven/Databases/{name}" document means the
                    // database does not exist yet.
                    var exists = systemDocStore.DatabaseCommands.ForSystemDatabase().Get(string.Format("Raven/Databases/{0}", database));
                    if (exists == null)
                    {
                        // New databases keep their data under the common application data folder
                        // in NorraRa\{name}, with the periodic backup and replication bundles
                        // active.
                        systemDocStore.DatabaseCommands.CreateDatabase(new DatabaseDocument
                        {
                            Id = database,
                            Settings = new Dictionary<string, string>
                            {
                                {"Raven/DataDir", string.Format("{0}\\NorraRa\\{1}",
                                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), database)},
                                {"Raven/ActiveBundles", "PeriodicBackup;Replication"}
                            }
                        });
                    }

                    // Logged whether the database was just created or already existed.
                    LogConsole(string.Format("{0} created.", database));

                    config.Store.Initialize();

                    // Unused indexes are deleted in every database except "RalmeVia".
                    if (database != "RalmeVia")
                    {
                        LogConsole(string.Format("Deleting unused indexes in {0}.", database));
                        // Index cleanup gets the config's runtime type, and index creation scans
                        // the assembly that defines that type.
                        config.Store.DeleteUnusedIndexes(config.Config.GetType());
                    }
                    
                    LogConsole(string.Format("Creating indexes in {0}.", database));
                    config.Store.CreateIndexesInParallel(config.Config.GetType().Assembly);
                }
                catch (InvalidOperationException exception)
                {
                    attempt++;
                    _nlog.Error(exception);
                    if (attempt > 6)
                    {
                        throw;
                    }

                    LogConsole("Waiting 5 seconds before retrying operation. Attempt #" + attempt);
                    Thread.Sleep(5000);
                    continue;
                }
                catch (Exception exception)
                {
                    _nlog.Error(exception);
                    _nlog.Error("Previous exception probably caused the server to hang. Please restart the service if it's unresponsive.");
                    throw;
                }
                // Reached only when every step succeeded. After a retryable failure, the catch
                // continues the loop instead.
                break;
            }

            LogConsole(string.Format("Indexes in {0} created.", database));
        }

        private static void LogConsole(string message)
        {
            _nlog.Info(message);
        }

        /// <summary>
        /// Compares s with each lowercased ModulePath without lowercasing s itself, so callers must
        /// pass lowercase text, as GetDocumentStoreConfigByPath does.
        /// </summary>
        public bool ContainsPath(string s)
        {
            return _documentStores.Any(ds => ds.Config.ModulePath.ToLower() == s);
        }

        /// <summary>
        /// Matching ignores case, so "Admin" and "admin" find the same entry. An unknown path
        /// returns the default entry, or null if there is none.
        /// </summary>
        public DocumentStoreConfig GetDocumentStoreConfigByPath(string module)
        {
            module = module.ToLower();

            if (!ContainsPath(module))
            {
                return GetDefault();
            }

            return _documentStores.FirstOrDefault(d => d.Config.ModulePath.ToLower() == module);
        }

        public DocumentStoreConfig GetDocumentStoreConfigByModuleName(string moduleName)
        {
            // An exact, case-sensitive match, unlike the path lookups.
            return _documentStores.FirstOrDefault(d => d.Config.Name == moduleName);
        }

        private DocumentStoreConfig GetDefault()
        {
            // The default is the first entry whose ModulePath is empty.
            return _documentStores.FirstOrDefault(d => d.Config.ModulePath.ToLower() == string.Empty);
        }

        public IDocumentStore GetDefaultStore()
        {
            // If no default entry exists, GetDefault returns null and reading Store throws
            // NullReferenceException.
            return GetDefault().Store;
        }
    }
}
