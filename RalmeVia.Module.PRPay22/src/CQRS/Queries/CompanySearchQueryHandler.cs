/*
 * Runs a paged, filtered and sorted search over the Company_Search index and returns one page of
 * companies together with the count of all matches. The free-text input becomes wildcard search
 * terms, a status code narrows the results to active or inactive companies, and the paging model
 * supplies the sort field, direction, page number and page size. The query waits for indexing as
 * of now, and the index rows are projected back to Company entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanySearchQueryHandler : QueryHandler<CompanySearchQuery, CompanySearchQueryResult>
    {
        private IDocumentSession _session;

        public CompanySearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override CompanySearchQueryResult Handle(CompanySearchQuery query)
        {
            string luceneQuery = string.Empty;
            if (!string.IsNullOrEmpty(query.PagingModel.query))
            {
                // Each whitespace-separated word becomes a contains-style wildcard term, and the
                // terms are joined with OR, so "acme corp" becomes "*acme* OR *corp*".
                luceneQuery = string.Join(" OR ", query.PagingModel.query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                                        .Select(w => string.Format("*{0}*", w))
                                        .ToList());
            }

            RavenQueryStatistics stats;
            var queryResult = _session
                                .Query<Company_Search.Result, Company_Search>()
                                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                                .If(!string.IsNullOrEmpty(luceneQuery), q => q.Search(s => s.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                                .Statistics(out stats)
                                .If(query.PagingModel.status == 1, q => q.Where(x => x.IsInactive == false))
                                .If(query.PagingModel.status == 2, q => q.Where(x => x.IsInactive == true))
                                .If(query.PagingModel.desc, q => q.OrderByDescending(query.PagingModel.orderBy))
                                .If(!query.PagingModel.desc, q => q.OrderBy(query.PagingModel.orderBy))
                                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                                .Take(query.PagingModel.pageSize)
                                .As<Company>();

            // The initializer evaluates ToList first, which runs the query and fills stats.
            // TotalResults therefore counts every match, not just the current page.
            return new CompanySearchQueryResult { Companies = queryResult.ToList(), Total = stats.TotalResults };
        }
    }

    public class CompanySearchQueryResult
    {
        public IList<Company> Companies { get; set; }
        public int Total { get; set; }
    }
}
