/*
 * Runs a paged preparer search over the Preparer_Search index. Free text from the paging model
 * becomes a wildcard search, a status code filters active or inactive preparers, and results are
 * ordered by a named field. One page is returned, together with the total hit count taken from the
 * query statistics.
 */
using Raven.Client;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PreparerSearchQueryHandler : QueryHandler<PreparerSearchQuery, PreparerSearchQueryResult>
    {
        private IDocumentSession _session;

        public PreparerSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PreparerSearchQueryResult Handle(PreparerSearchQuery query)
        {
            var luceneQuery = string.Empty;
            if (!string.IsNullOrEmpty(query.PagingModel.query))
            {
                // Each space-separated word becomes a contains-style wildcard term, so "ann lee"
                // turns into "*ann* OR *lee*".
                luceneQuery = string.Join(" OR ", query.PagingModel.query.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Select(w => string.Format("*{0}*", w)).ToList());
            }

            RavenQueryStatistics stats;
            // Status 1 keeps active preparers and 2 inactive ones; any other value applies no
            // filter. The desc flag picks the sort direction on the orderBy field name.
            var queryResult = _session.Query<Preparer_Search.Result, Preparer_Search>()
                    .Customize(c =>
                    {
                        // Waits until the index is no longer stale, so the page and the total
                        // match each other.
                        c.WaitForNonStaleResults();
                    })
                    .If(!string.IsNullOrEmpty(luceneQuery), q => q.Search(s => s.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                    .If(query.PagingModel.status == 1, q => q.Where(x => x.IsInactive == false))
                    .If(query.PagingModel.status == 2, q => q.Where(x => x.IsInactive == true))
                    .Statistics(out stats)
                    .If(query.PagingModel.desc, q => q.OrderByDescending(query.PagingModel.orderBy))
                    .If(!query.PagingModel.desc, q => q.OrderBy(query.PagingModel.orderBy));

            // Pages start at 1, so page 3 with pageSize 20 skips 40 and takes 20. Preparers is
            // evaluated first, which runs the query and fills stats before TotalResults is read.
            return new PreparerSearchQueryResult()
            {
                Preparers = queryResult.Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize).Take(query.PagingModel.pageSize).As<Preparer>().ToList(),
                Total = stats.TotalResults
            };
        }
    }
}
