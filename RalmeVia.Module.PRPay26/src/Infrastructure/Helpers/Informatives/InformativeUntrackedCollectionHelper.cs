/*
 * Fills a search result with records from a Raven query, either the whole collection loaded
 * untracked or a single page.
 */
using System.Collections.Generic;
using System.Linq;

using RalmeVia.Data;
using RalmeVia.Module.PRPay26.CQRS.Queries;
using RalmeVia.Module.PRPay26.Models.I480;

using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives
{
    internal class InformativeUntrackedCollectionHelper
    {
        public static IInformativeSearchQueryResult<T> GetCollection<T>(
            IDocumentSession session, bool untrackedCollection, InformativePagingModel pagingModel,
            IRavenQueryable<T> qr, RavenQueryStatistics stats, IInformativeSearchQueryResult<T> result)
        {
            if (untrackedCollection == true)
            {
                // Loads every match, so Total is the loaded count and Skipped stays as the caller
                // set it.
                List<T> resultCollection = session.GetUntrackedCollection(qr.As<T>());
                result.Informative480 = resultCollection;
                result.Total = resultCollection.Count;
            }
            else
            {
                // Pages are 1-based: page 3 with size 20 skips 40 and takes 20.
                result.Informative480 = qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize)
                                          .Take(pagingModel.pageSize).As<T>().ToList();

                // Read after ToList, since the statistics are filled only once the query executes.
                result.Total = stats.TotalResults;
                result.Skipped = stats.SkippedResults;

            }
            return result;
        }

    }
}
