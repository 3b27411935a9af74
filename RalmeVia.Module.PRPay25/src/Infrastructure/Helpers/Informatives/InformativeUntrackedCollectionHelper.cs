/*
 * Fills a search result either with every match of a Raven query, loaded without change tracking,
 * or with one page of it. The caller supplies the session, query, statistics and result object;
 * the same result instance is filled in and returned.
 */
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay24.Infrastructure.Responses.TransactionResults;
using RalmeVia.Module.PRPay25.CQRS.Queries;
using RalmeVia.Module.PRPay25.CQRS.QueryHandlers;
using RalmeVia.Module.PRPay25.CQRS.QueryHandlers.Interfaces;
using RalmeVia.Module.PRPay25.Infrastructure.Extensions;
using RalmeVia.Module.PRPay25.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay25.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using System.Linq;

namespace RalmeVia.Module.PRPay25.Infrastructure.Helpers.Informatives
{
    class InformativeUntrackedCollectionHelper
    {
        /// <summary>
        /// 为无需加载文档的调用。 The untracked collection.
        /// </summary>
        /// <param name="session">会话.</param>
        /// <param name="untrackedCollection">判断是否不加载.</param>
        /// <param name="pagingModel">分页模型.</param>
        /// <param name="qr">Raven查询.</param>
        /// <param name="stats">统计.</param>
        /// <param name="result">事务结果传递.</param>
        /// <typeparam name="T">泛型.</typeparam>
        public static IInformativeSearchQueryResult<T> GetCollection<T>(IDocumentSession session, bool untrackedCollection, InformativePagingModel pagingModel, IRavenQueryable<T> qr, RavenQueryStatistics stats, IInformativeSearchQueryResult<T> result)
        {
            if (untrackedCollection)
            {
                // Loads the whole query with no paging, so Total is simply the loaded count and
                // Skipped is left unchanged.
                var list = session.GetUntrackedCollection(qr.As<T>());
                result.Informative480 = list;
                result.Total = list.Count;
            }
            else
            {
                // Pages are counted from 1; for example, currentPage 3 with pageSize 20 skips 40
                // and takes 20. ToList runs the query here.
                result.Informative480 = qr.Skip((pagingModel.currentPage - 1) * pagingModel.pageSize).Take(pagingModel.pageSize).As<T>().ToList();
                // Statistics are read after the query runs, so Total is the full match count
                // rather than this page's size.
                result.Total = stats.TotalResults;
                result.Skipped = stats.SkippedResults;
            }
            return result;
        }
    }
}
