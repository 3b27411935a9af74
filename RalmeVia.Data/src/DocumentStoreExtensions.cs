/*
 * Extension methods on a RavenDB document store that deploy and prune indexes, rename a database,
 * and switch indexing on or off. Index and transformer tasks are found through MEF in a given
 * assembly. RenameDB uses ExistsDB and GetDb, which read database documents from the system
 * database, and RavenDBService, which stops the server while the data folder is copied and then
 * starts it again. The indexing methods post to or read from per-database admin HTTP endpoints.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using Raven.Client.Indexes;
using System.Reflection;
using Raven.Client;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Abstractions.Data;
using Raven.Imports.Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using System.Net;
using Raven.Imports.Newtonsoft.Json.Linq;
using Raven.Client.Extensions;
using Raven.Json.Linq;

namespace RalmeVia.Data
{
    public static class DocumentStoreExtensions
    {
        /// <summary>
        /// Every index task is executed before any transformer task, because the first
        /// Parallel.ForEach returns only when all its iterations end; within each group the order
        /// is not fixed.
        /// </summary>
        public static void CreateIndexesInParallel(this IDocumentStore store, Assembly assembly)
        {
            var catalog = new AssemblyCatalog(assembly);
            var provider = new CompositionContainer(catalog);

            Parallel.ForEach(provider.GetExportedValues<AbstractIndexCreationTask>(), store.ExecuteIndex);
            Parallel.ForEach(provider.GetExportedValues<AbstractTransformerCreationTask>(), store.ExecuteTransformer);
        }

        public static void RenameDB(this IDocumentStore store, string originalName, string newName)
        {
            if (!store.ExistsDB(originalName))
                throw new Exception(string.Format("Db {0} doesn't exist.", originalName));
            if (store.ExistsDB(newName))
                throw new Exception(string.Format("Db {0} already exists.", newName));

            var originalDb = store.GetDb(originalName);
            
            // Example: a data folder of C:\Raven\Databases\Old with newName New gives
            // C:\Raven\Databases\New, a sibling of the source folder.
            var sourcePath = originalDb.Settings["Raven/DataDir"];
            var destPath = Directory.GetParent(sourcePath) + "\\" + newName;

            // The server is stopped so its files are not in use while they are copied. The finally
            // block restarts it even if the copy throws, and Start blocks until the server
            // answers.
            RavenDBService.Stop();
            try
            {
                CopyDirectory(sourcePath, destPath);
            }
            finally
            {
                RavenDBService.Start();
            }

            // The same database document, now carrying the new Id and folder, is sent as a new
            // database; the original database's document and files are left in place.
            originalDb.Settings["Raven/DataDir"] = destPath;
            originalDb.Id = newName;

            store.DatabaseCommands.CreateDatabase(originalDb);
        }

        /// <summary>
        /// Mirrors the folder tree: each subfolder path, and then each file path, is mapped by
        /// replacing sourcePath with destPath, and files that already exist at the target are
        /// overwritten.
        /// </summary>
        static void CopyDirectory(string sourcePath, string destPath)
        {
            foreach (var dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dirPath.Replace(sourcePath, destPath));

            foreach (var filePath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
                File.Copy(filePath, filePath.Replace(sourcePath, destPath), true);
        }

        /// <summary>
        /// 查找名为 dbName 的数据库的信息，从系统数据库中读取该数据库的文档
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dbName">数据库名称</param>
        /// <returns>Raven数据库信息，不存在时返回 null</returns>
        public static DatabaseDocument GetDb(this IDocumentStore store, string dbName)
        {
            var virtualServerClient = store.DatabaseCommands.ForSystemDatabase() as ServerClient;
            if (virtualServerClient == null)
            {
                throw new InvalidOperationException("Multiple databases are not supported in the embedded API currently");
            }

            // Reads are sent to the master server rather than to a replica.
            virtualServerClient.ForceReadFromMaster();
            string docIdPath = "Raven/Databases/" + dbName;
            JsonDocument jsonDocument = virtualServerClient.Get(docIdPath);

            return jsonDocument == null ? null : store.Conventions.CreateSerializer().Deserialize<DatabaseDocument>(new RavenJTokenReader(jsonDocument.DataAsJson));
        }

        /// <summary>
        /// 判断指定名称的数据库是否存在
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dbName">数据库名称</param>
        /// <returns>true表示指定名称的数据库存在，false表示不存在</returns>
        public static bool ExistsDB(this IDocumentStore store, string dbName)
        {
            DatabaseDocument info = store.GetDb(dbName);
            return info != null;
        }

        public static void StartIndexing(this IDocumentStore store, string database)
        {
            var uri = new Uri(new Uri(store.Url), "/databases/" + database + "/admin/StartIndexing");
            using (var wc = new WebClient())
            {
                wc.UseDefaultCredentials = true;
                wc.UploadString(uri, "POST", "");
            }
        }

        public static void StopIndexing(this IDocumentStore store, string database)
        {
            var uri = new Uri(new Uri(store.Url), "/databases/" + database + "/admin/StopIndexing");
            using (var wc = new WebClient())
            {
                wc.UseDefaultCredentials = true;
                wc.UploadString(uri, "POST", "");
            }
        }

        public static string GetIndexingStatus(this IDocumentStore store, string database)
        {
            var uri = new Uri(new Uri(store.Url), "/databases/" + database + "/admin/IndexingStatus");
            using (var wc = new WebClient())
            {
                wc.UseDefaultCredentials = true;
                var json = JObject.Parse(wc.DownloadString(uri));
                // Returns the server's IndexingStatus property as text; if the reply has no such
                // property, the indexer yields null and ToString throws.
                return json["IndexingStatus"].ToString();
            }
        }

        public static void DeleteUnusedIndexes(this IDocumentStore ds, Type dbType)
        {
            // Asks for every index name on the server in one page, from 0 up to int.MaxValue.
            var serverIndices = ds.DatabaseCommands.GetIndexNames(0, int.MaxValue).ToList();
            var catalog = new AssemblyCatalog(dbType.Assembly);
            var provider = new CompositionContainer(catalog);
            var indexesInAssembly = provider.GetExportedValues<AbstractIndexCreationTask>().Select(t => t.IndexName).ToList();
            // Transformer names join the keep list, so a server index with the same name as a
            // transformer is also kept.
            indexesInAssembly.AddRange(provider.GetExportedValues<AbstractTransformerCreationTask>().Select(t => t.TransformerName).ToList());
            // A server index is deleted only if no task in the assembly names it and its name does
            // not contain "Raven"; any index whose name contains "Raven" is always kept.
            foreach (var indexName in serverIndices.Where(indexName => !indexesInAssembly.Contains(indexName) && !indexName.Contains("Raven")).ToList())
            {
                ds.DatabaseCommands.DeleteIndex(indexName);
            }
        }
    }
}
