using System.Linq;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay20.CQRS.Queries;
using RalmeVia.Module.PRPay20.Models.I480;

namespace RalmeVia.Module.PRPay20.Infrastructure.Helpers.Informatives
{
    internal class InformativeUntrackedCollectionHelper
    {
        public static IInformativeSearchQueryResult<T> GetCollection<T>(IDocumentSession session,
            bool untrackedCollection, InformativePagingModel pagingModel, IRavenQueryable<T> qr,
            RavenQueryStatistics stats, IInformativeSearchQueryResult<T> result)
        {
            if (untrackedCollection)
            {
                var untrackedData = session.GetUntrackedCollection(qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>());
                result.Informative480 = untrackedData;
                result.Total = qr.Count();
                return result;
            }
            result.Informative480 = qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>().ToList();
            result.Total = stats.TotalResults;
            result.Skipped = stats.SkippedResults;
            return result;
        }
    }
}
