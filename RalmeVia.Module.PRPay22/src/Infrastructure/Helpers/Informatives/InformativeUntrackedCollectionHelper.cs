using System.Linq;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives
{
    class InformativeUntrackedCollectionHelper
    {
        public static IInformativeSearchQueryResult<T> GetCollection<T>(IDocumentSession session, bool untrackedCollection, RalmeVia.Module.PRPay22.Models.I480.InformativePagingModel pagingModel,
            IRavenQueryable<T> qr, RavenQueryStatistics stats, IInformativeSearchQueryResult<T> result)
        {
            if (untrackedCollection)
            {
                // Page offset assumes currentPage is 1-based: page 3 with pageSize 20 skips 40 and
                // takes 20. A currentPage of 0 gives a negative skip.
                result.Informative480 = session.GetUntrackedCollection<T>(qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>());
                // Total is the full match count, read by a count query.
                result.Total = qr.Count();
                result.Skipped = stats.SkippedResults;
                return result;
            }
            else
            {
                result.Informative480 = qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>().ToList();
                // stats is read after ToList, since the query fills it only once it has run.
                result.Total = stats.TotalResults;
                result.Skipped = stats.SkippedResults;
                return result;

            }
        }
    }
}
