/*
 * Fetches one page of a RavenDB query into the caller's result object. Depending on the flag, it
 * reads the page through the session's untracked-collection call or runs the query directly.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay23.CQRS.Queries;
using RalmeVia.Module.PRPay23.Models.I480;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay23.Infrastructure.Helpers.Informatives
{
    internal class InformativeUntrackedCollectionHelper
    {
        /// <summary>
        /// The page number is 1-based: page 3 with a page size of 20 skips 40 rows and takes 20.
        /// </summary>
        public static IInformativeSearchQueryResult<T> GetCollection<T>(
            IDocumentSession session,
            bool untrackedCollection,
            InformativePagingModel pagingModel,
            IRavenQueryable<T> qr,
            RavenQueryStatistics stats,
            IInformativeSearchQueryResult<T> result)
        {
            if (untrackedCollection)
            {
                var qrArchives = session.GetUntrackedCollection(qr
                                .Skip((pagingModel.currentPage - 1) * pagingModel.pageSize)
                                .Take(pagingModel.pageSize)
                                .As<T>()
                                );

                result.Informative480 = qrArchives;
                // In this branch Total is only the number of rows on the returned page, and
                // Skipped is left unchanged.
                result.Total = qrArchives.Count;

                return result;
            }
            else
            {
                result.Informative480 = qr
                    .Skip((pagingModel.currentPage - 1) * pagingModel.pageSize)
                    .Take(pagingModel.pageSize)
                    .As<T>()
                    .ToList();

                // This is read after ToList has run the query, which fills the statistics object.
                // Total is then the full match count, not the page size.
                result.Total = stats.TotalResults;
                result.Skipped = stats.SkippedResults;

                return result;
            }
        }
    }
}
