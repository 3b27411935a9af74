/*
 * Extension methods on a RavenDB session that wait for indexes, resolve document ids, export and
 * import a database's documents through the smuggler, and read whole result sets. Export and
 * import use the same two filters, which leave two replication documents out by id, so a stream
 * from BackupSmuggler can be fed to RestoreSmuggler. The readers either stream results into a list
 * or page through a query in 1024-item pages. Each method blocks the calling thread until its
 * server work finishes.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using NLog;
using RalmeVia.Utils;
using Raven.Abstractions.Data;
using Raven.Abstractions.Smuggler;
using Raven.Client;
using Raven.Client.Indexes;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.IO;
using Raven.Client.Document;
using Raven.Smuggler;

namespace RalmeVia.Data
{
    public static class DocumentSessionExtensions
    {
        private static readonly Logger _nlog = LogManager.GetLogger("Server");

        /// <summary>
        /// Polls the database statistics every 100 ms until none of the named indexes is listed as
        /// stale, and gives up after about one minute. Statistics are read before the time is
        /// checked, so at least one poll always happens. With no names passed, Any is false and the
        /// first poll returns.
        /// </summary>
        public static void WaitForNonStaleIndex(this IDocumentSession session, params string[] indexes)
        {
            var sw = new Stopwatch();
            sw.Start();

            do
            {
                var stats = session.Advanced.DocumentStore.DatabaseCommands.GetStatistics();
                if (!indexes.Any(i => stats.StaleIndexes.Contains(i)))
                {
                    return;
                }
                
                TaskEx.Delay(100).Wait();
            } while (sw.Elapsed <= new TimeSpan(0, 1, 0));

            // The message lists every requested name, whether or not it was still stale.
            throw new Exception($"Timeout expired {nameof(WaitForNonStaleIndex)}: {string.Join(", ", indexes)}");
        }

        public static void WaitForNonStaleIndex(this IDocumentSession session, params Type[] indexes)
        {
            // Turns each index type into its server name by replacing underscores with slashes, so
            // a class named Orders_ByDate is waited on as "Orders/ByDate".
            session.WaitForNonStaleIndex(indexes.Select(i => i.Name.Replace("_", "/")).ToArray());
        }

        public static string GetStringId<T>(this IDocumentSession session, object id)
        {
            // The pattern matches if the id's text holds any non-digit character, so an id like
            // "orders/5" is returned unchanged. A purely numeric id such as 5 goes to the store
            // conventions, which build the full key for type T.
            if (Regex.IsMatch(id.ToString(), @"\D+"))
            {
                return id.ToString();
            }

            return session.Advanced.DocumentStore.Conventions.DefaultFindFullDocumentKeyFromNonStringIdentifier(id, typeof(T), false);
        }

        public static string Backup(this IDocumentSession session, string application, string fileName)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", ""));
        }

        /// <summary>
        /// The whole export is held in memory, and the caller owns the returned stream and must
        /// dispose it.
        /// </summary>
        public static Stream BackupSmuggler(this IDocumentSession session, string application, string fileName)
        {
            var connectionStringOptions = new RavenConnectionStringOptions
            {
                Url = session.Advanced.DocumentStore.Url,
                DefaultDatabase = application,
            };

            var smugglerOptions = new SmugglerOptions
            {
                OperateOnTypes = ItemType.Documents,
            };
            // With ShouldMatch false, each filter drops documents whose metadata id matches its
            // value.
            smugglerOptions.Filters = new List<FilterSetting>();
            smugglerOptions.Filters.Add(new FilterSetting
            {
                Path = "@metadata.@id",
                ShouldMatch = false,
                Values = new List<string>
                {
                    "Raven/Replication/Destinations",
                }
            });
            smugglerOptions.Filters.Add(new FilterSetting
            {
                Path = "@metadata.@id",
                ShouldMatch = false,
                Values = new List<string>
                {
                    "Raven/Replication/VersionHilo",
                }
            });

            var exportStream = new MemoryStream();

            var smugglerApi = new SmugglerApi(smugglerOptions, connectionStringOptions);
            smugglerApi.ExportData(exportStream, smugglerOptions, false, null).Wait();

            // The export leaves the stream at its end, so it is rewound for the caller to read
            // from the first byte.
            exportStream.Position = 0;
            return exportStream;
        }

        public static void RestoreSmuggler(this IDocumentSession session, string application, Stream backupStream)
        {
            var connectionStringOptions = new RavenConnectionStringOptions
            {
                Url = session.Advanced.DocumentStore.Url,
                DefaultDatabase = application,
            };

            var smugglerOptions = new SmugglerOptions
            {
                OperateOnTypes = ItemType.Documents,
                Filters = new List<FilterSetting>
                    {
                        new FilterSetting
                        {
                            Path = "@metadata.@id",
                            ShouldMatch = false,
                            Values = new List<string>
                            {
                                "Raven/Replication/Destinations",
                            }
                        },
                        new FilterSetting
                        {
                            Path = "@metadata.@id",
                            ShouldMatch = false,
                            Values = new List<string>
                            {
                                "Raven/Replication/VersionHilo",
                            }
                        }
                    }
            };

            var smugglerApi = new SmugglerApi(smugglerOptions, connectionStringOptions);

            try
            {
                smugglerApi.ImportData(backupStream, smugglerOptions).Wait();
            }
            catch (AggregateException aggregateException)
            {
                _nlog.Error(aggregateException);

                // Flatten lifts nested inner exceptions to one level before rethrowing.
                throw aggregateException.Flatten();
            }
            catch (Exception exception)
            {
                _nlog.Error(exception);
                // A plain throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Streamed documents are not tracked by the session, so changing them and calling
        /// SaveChanges stores nothing. All results are held in memory at once.
        /// </summary>
        public static List<T> GetUntrackedCollection<T>(this IDocumentSession session, IQueryable<T> q)
        {
            var documents = new List<T>();
            using (var stream = session.Advanced.Stream(q))
            {
                while (stream.MoveNext())
                {
                    documents.Add(stream.Current.Document);
                }
            }
            return documents;
        }

        /// <summary>
        /// The loop stops after a page with fewer than 1024 items. When the total is an exact
        /// multiple of 1024, one last query returns an empty page.
        /// </summary>
        public static List<T> GetCollection<T>(this IDocumentSession session, Raven.Client.Linq.IRavenQueryable<T> q)
        {
            RavenQueryStatistics statistics;
            var documents = new List<T>();
            var queryResult = new List<T>();

            var page = 0;
            var skippedResults = 0;
            do
            {
                // Pages of 1024. The offset adds the results the server skipped so far: page 2
                // after 7 skipped gives Skip(2055).
                queryResult = q
                    .Statistics(out statistics)
                    .Skip(page * 1024 + skippedResults)
                    .Take(1024)
                    .ToList();

                documents.AddRange(queryResult);

                page++;
                skippedResults += statistics.SkippedResults;
            } while (queryResult.Count == 1024);

            return documents;
        }

        /// <summary>
        /// Streams every document whose id begins with the collection name and a slash, so "Orders"
        /// reads ids starting "Orders/". Results are untracked and all held in memory.
        /// </summary>
        public static List<T> GetDocumentCollection<T>(this IDocumentSession session, string collectionName)
        {
            var documents = new List<T>();
            using (var stream = session.Advanced.Stream<T>(string.Format("{0}/", collectionName), null, 0, int.MaxValue))
            {
                while (stream.MoveNext())
                {
                    documents.Add(stream.Current.Document);
                }
            }
            return documents;
        }

        /// <summary>
        /// Pages the same way as GetCollection, but each page goes to the callback instead of being
        /// gathered, so only one page is held at a time. The callback runs at least once: a query
        /// with no results gives one call with an empty list. Offsets come from earlier pages, so
        /// adding or removing matching documents inside the callback shifts later pages.
        /// </summary>
        public static void ProcessCollection<T>(this IDocumentSession session, Raven.Client.Linq.IRavenQueryable<T> q, Action<List<T>> processingFunction)
        {
            RavenQueryStatistics statistics;
            var queryResult = new List<T>();

            var page = 0;
            var skippedResults = 0;
            do
            {
                queryResult = q
                    .Statistics(out statistics)
                    .Skip(page * 1024 + skippedResults)
                    .Take(1024)
                    .ToList();

                processingFunction.Invoke(queryResult);

                page++;
                skippedResults += statistics.SkippedResults;
            } while (queryResult.Count == 1024);
        }
    }
}
