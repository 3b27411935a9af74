/*
 * Searches one company's contractors through the Contractor_Search index and returns one page of
 * matches with the total match count. A single Raven LINQ query applies a wildcard text search,
 * the company filter, an optional active or inactive filter, a two-key sort and paging. The
 * statistics captured by the query are filled only when the query runs, so they are read after the
 * results are listed.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{

    public class ContractorSearchQueryHandler :
        QueryHandler<ContractorSearchQuery, ContractorSearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public ContractorSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override ContractorSearchQueryResult Handle(ContractorSearchQuery query)
        {
            // The converted id is what the index's CompanyId field is compared against below.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            RavenQueryStatistics statistics;
            // Text is wrapped as *text*, and a null text becomes "**". Status 1 keeps only active
            // contractors, 2 keeps only inactive ones, and any other value applies no filter. Ties
            // on LastName are broken by CompanyName, and ties on any other key by SSN, in the same
            // direction. Paging is 1-based: page 3 with size 20 skips 40 results.
            var contractorsQuery = _session.Query<Contractor_Search.Result, Contractor_Search>()
                .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                .Search(s => s.Query, string.Format("*{0}*", (query.PagingModel.query ?? string.Empty)), 1, SearchOptions.Guess, EscapeQueryOptions.AllowAllWildcards)
                .Statistics(out statistics)
                .Where(x => x.CompanyId == companyId)
                .If(query.PagingModel.status == 1, q => q.Where(x => !x.IsInactive))
                .If(query.PagingModel.status == 2, q => q.Where(x => x.IsInactive))
                .If(!query.PagingModel.desc && query.PagingModel.orderBy == "LastName",
                    q => q.OrderBy(query.PagingModel.orderBy).ThenBy(x => x.CompanyName))
                .If(!query.PagingModel.desc && query.PagingModel.orderBy != "LastName",
                    q => q.OrderBy(query.PagingModel.orderBy).ThenBy(x => x.SSN))
                .If(query.PagingModel.desc && query.PagingModel.orderBy == "LastName",
                    q => q.OrderByDescending(query.PagingModel.orderBy).ThenByDescending(x => x.CompanyName))
                .If(query.PagingModel.desc && query.PagingModel.orderBy != "LastName",
                    q => q.OrderByDescending(query.PagingModel.orderBy).ThenByDescending(x => x.SSN))
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize)
                .As<Contractor>();

            // The object initializer runs ToList first, which executes the query and fills
            // statistics before TotalResults is read.
            return new ContractorSearchQueryResult
                {
                    Contractors = contractorsQuery.ToList(),
                    Total = statistics.TotalResults
                };
        }

    }

    public class ContractorSearchQueryResult
    {
        public System.Collections.Generic.IList<Contractor> Contractors { get; set; }

        /// <summary>
        /// Counts all matches across every page, not just the Contractors on this page.
        /// </summary>
        public int Total { get; set; }
    }

}
