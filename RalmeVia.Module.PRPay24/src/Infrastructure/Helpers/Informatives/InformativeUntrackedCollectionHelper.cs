using System.Linq;
using RalmeVia.Module.PRPay24.CQRS.Queries;
using RalmeVia.Module.PRPay24.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay24.Infrastructure.Helpers.Informatives
{
    class InformativeUntrackedCollectionHelper
    {
        public static IInformativeSearchQueryResult<T> GetCollection<T>(IDocumentSession session, bool untrackedCollection, InformativePagingModel pagingModel, IRavenQueryable<T> qr, RavenQueryStatistics stats, IInformativeSearchQueryResult<T> result)
        {
            // Enhance Performance
            if (untrackedCollection)
            {
                // Untracked results skip session change tracking, so edits to these records are
                // not saved by the session. Total is the full match count, read by a count query.
                var lst480 = session.GetUntrackedCollection(qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>());
                result.Informative480 = lst480;
                result.Total = qr.Count();
                result.Skipped = stats.SkippedResults;
            }
            else
            {
                // Page numbers are 1-based: page 3 with size 20 skips 40 records. Page 0 gives a
                // negative skip.
                result.Informative480 = qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>().ToList();
                // stats is filled by the query only once ToList runs, so these reads must come
                // after it.
                result.Total = stats.TotalResults;
                result.Skipped = stats.SkippedResults;
            }
            return result;
        }
    }
}
