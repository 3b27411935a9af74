/*
 * Runs a paged, filtered search of W2C records for one company against a RavenDB index. The
 * handler checks the company id and turns the free-text query into a wildcard AND search. It fills
 * in default status and sort names, then parses both into enums that decide which filter and
 * ordering clauses join a single query. Each hit is mapped into a W2C with its Data filled from
 * the same hit. The page is returned with counts taken from the query statistics.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using Raven.Client;
    using Raven.Client.Linq;
    using simplyCQRS.Query;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Module.PRPay22.Data.Indexes;
    using RalmeVia.Module.PRPay22.Models;

    public class W2CSearchQueryHandler : QueryHandler<W2CSearchQuery, W2CSearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public W2CSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2CSearchQueryResult Handle(W2CSearchQuery query)
        {
            // Null and empty ids both throw, but a whitespace-only id passes this check.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            var luceneQuery = string.Empty;
            if (!string.IsNullOrEmpty(query.PagingModel.query))
            {
                // Each word becomes a contains-style wildcard, so "ann  lee" gives "*ann* AND
                // *lee*" and the extra spaces are dropped. A whitespace-only query gives an empty
                // string, so no search clause is added.
                luceneQuery = string.Join(" AND ", query.PagingModel.query.Split(new[] {' '},
                    StringSplitOptions.RemoveEmptyEntries).Select(w => string.Format("*{0}*", w)).ToList());
            }

            if (string.IsNullOrWhiteSpace(query.PagingModel.status))
            {
                // Defaults are written back into the caller's PagingModel before parsing, so a
                // blank status ends up as All.
                query.PagingModel.status = W2ShowOptions.All.ToString();
            }

            if (string.IsNullOrWhiteSpace(query.PagingModel.orderBy))
            {
                query.PagingModel.orderBy = W2SortOptions.Name.ToString();
            }

            RavenQueryStatistics stats;
            // Enum.Parse is case-sensitive here and throws ArgumentException for text that names
            // no member.
            var showOption = (W2ShowOptions)Enum.Parse(typeof (W2ShowOptions), query.PagingModel.status);
            var sortOption = (W2SortOptions)Enum.Parse(typeof(W2SortOptions), query.PagingModel.orderBy);
            
            // Each If adds its clause only when its condition holds, so All adds no printed filter
            // and the one sort option picks a single ordering chain. Printed means a non-empty
            // EFileConfirmationNumber. The wait customization makes the index catch up with writes
            // made before the query runs. Paging is 1-based: page 3 with size 20 skips 40 and
            // takes 20.
            var results = _session.Query<W2CSearchIndex.Result, W2CSearchIndex>()
                .Statistics(out stats)
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(w2 => w2.CompanyId == companyId)
                .If(!string.IsNullOrWhiteSpace(luceneQuery), q => q.Search(s => s.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                .If(!string.IsNullOrWhiteSpace(query.EmployeeId), q => q.Where(w2 => w2.Data_EmployeeId == query.EmployeeId))
                .If(showOption == W2ShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                .If(showOption == W2ShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                .If(sortOption == W2SortOptions.Name, q => q.OrderBy(x => x.Data_OriginalEmployeeLastName))
                .If(sortOption == W2SortOptions.Name, q => q.ThenBy(x => x.Data_OriginalEmployeeFirstName))
                .If(sortOption == W2SortOptions.SSN, q => q.OrderBy(x => x.Data_OriginalEmployeeSocialSecurity))
                .If(sortOption == W2SortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber))
                .If(sortOption == W2SortOptions.EmployeeNumber, q => q.OrderBy(x => x.Data_EmployeeNumber))
                .If(sortOption == W2SortOptions.LocationAndLastName, q => q.OrderBy(x => x.Data_EmployeeLocation))
                .If(sortOption == W2SortOptions.LocationAndLastName, q => q.ThenBy(x => x.Data_OriginalEmployeeLastName))
                .If(sortOption == W2SortOptions.LocationAndLastName, q => q.ThenBy(x => x.Data_OriginalEmployeeFirstName))
                .If(sortOption == W2SortOptions.LocationAndSSN, q => q.OrderBy(x => x.Data_EmployeeLocation))
                .If(sortOption == W2SortOptions.LocationAndSSN, q => q.ThenBy(x => x.Data_OriginalEmployeeSocialSecurity))
                .If(sortOption == W2SortOptions.LocationAndEmployeeNumber, q => q.OrderBy(x => x.Data_EmployeeLocation))
                .If(sortOption == W2SortOptions.LocationAndEmployeeNumber, q => q.ThenBy(x => x.Data_EmployeeNumber))
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize)
                .ToList();

            // Capacity is the page size, the most that Take can return.
            var w2s = new List<W2C>(query.PagingModel.pageSize);
            foreach (var result in results)
            {
                var w2 = Mapper.Map<W2CSearchIndex.Result, W2C>(result);
                // The same index hit is mapped a second time to fill the nested Data.
                w2.Data = Mapper.Map<W2CSearchIndex.Result, W2CData>(result);
                w2s.Add(w2);
            }

            // Total counts every match across all pages, and Skipped comes from the statistics the
            // query filled.
            return new W2CSearchQueryResult
                {
                    W2Cs = w2s,
                    Total = stats.TotalResults,
                    Skipped = stats.SkippedResults
                };
        }
    }

    public class W2CSearchQueryResult
    {
        public IList<W2C> W2Cs { get; set; }

        public int Total { get; set; }

        public int Skipped { get; set; }
    }
}
