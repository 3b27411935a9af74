/*
 * Searches one company's employees through the Employee_Search index and returns one page of
 * matches with the total match count. Every word of the search text must match somewhere, as a
 * substring. The status filter and paging work as in the contractor search, but the sort uses a
 * single key with no tie-breaker.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeeSearchQuery : IQuery
    {
        public string CompanyId { get; set; }
        public PagingModel PagingModel { get; set; }
    }

    public class EmployeeSearchQueryHandler : QueryHandler<EmployeeSearchQuery, EmployeeSearchQueryResult>
    {
        private IDocumentSession _session;

        public EmployeeSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override EmployeeSearchQueryResult Handle(EmployeeSearchQuery query)
        {
            string luceneQuery = string.Empty;

            // Splitting drops repeated spaces, so "ann  smith" becomes "*ann* AND *smith*". A null
            // or empty text adds no search clause at all.
            if (!string.IsNullOrEmpty(query.PagingModel.query))
            {
                luceneQuery = string.Join(" AND ", query.PagingModel.query.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(w => string.Format("*{0}*", w)).ToList());
            }

            RavenQueryStatistics statistics;

            // CompanyId is compared exactly as given, without the id conversion that the
            // contractor search applies.
            var employeesQuery = _session.Query<Employee_Search.Result, Employee_Search>()
                .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                .Where(e => e.CompanyId == query.CompanyId)
                .If(!string.IsNullOrEmpty(luceneQuery), q => q.Search(s => s.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                .If(query.PagingModel.status == 1, q => q.Where(x => !x.IsInactive))
                .If(query.PagingModel.status == 2, q => q.Where(x => x.IsInactive))
                .Statistics(out statistics)
                .If(query.PagingModel.desc, q => q.OrderByDescending(query.PagingModel.orderBy))
                .If(!query.PagingModel.desc, q => q.OrderBy(query.PagingModel.orderBy))
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize)
                .As<Employee>();

            // ToList runs before Total is read, so the statistics are already filled.
            return new EmployeeSearchQueryResult
            {
                Employees = employeesQuery.ToList(),
                Total = statistics.TotalResults
                };
        }

    }
}
