using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models;
using Raven.Client;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    // W2SearchQuery is built from PRPay22's W2EFileConfirmationNumbersQuery.cs, which holds it with members of its own.
#if PRPAY17
    public class W2SearchQuery : IQuery
    {
        #region Properties

        public string EmployeeId { get; set; }

        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public W2PagingModel PagingModel { get; set; }

        #endregion
    }
#endif

    public class W2SearchQueryHandler : QueryHandler<W2SearchQuery, W2SearchQueryResult>
    {
        #region Fields

        private readonly IDocumentSession _session;

        #endregion

        #region Constructor

        public W2SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion

        #region General

        public override W2SearchQueryResult Handle(W2SearchQuery query)
        {
            // Checked before use because the company id is always part of the filter.
            if (string.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            string luceneQuery = string.Empty;
            
            // Each space-separated word becomes a *word* wildcard term joined by AND, so "ann lee"
            // gives "*ann* AND *lee*" and every word must match somewhere.
            if (!string.IsNullOrEmpty(query.PagingModel.query))
                luceneQuery = string.Join(" AND ", query.PagingModel.query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w => string.Format("*{0}*", w)).ToList());
            
            // These defaults are written back into the caller's paging model, not a copy.
            if (string.IsNullOrWhiteSpace(query.PagingModel.status))
                query.PagingModel.status = "All";

            if (string.IsNullOrWhiteSpace(query.PagingModel.orderBy))
                query.PagingModel.orderBy = "Name";

            // Enum.Parse throws on a status or orderBy that names no enum member; blanks were
            // defaulted above so only unknown names fail.
            var showType = (W2ShowOptions)Enum.Parse(typeof(W2ShowOptions), query.PagingModel.status);
            var orderBy = (W2SortOptions)Enum.Parse(typeof(W2SortOptions), query.PagingModel.orderBy);

            RavenQueryStatistics stats;

            // Waiting for non-stale results makes each search see writes made just before it, at
            // the cost of waiting on indexing.
            var w2sQuery = _session.Query<W2Index.Result, W2Index>()
                                   .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                                   .Where(w2 => w2.CompanyId == companyId)
                                   .If(!string.IsNullOrWhiteSpace(luceneQuery), q => q.Search(s => s.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                                   .If(!string.IsNullOrWhiteSpace(query.EmployeeId), q => q.Where(w2 => w2.Data_EmployeeId == query.EmployeeId))
                                   .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                                   .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                                   .If(showType == W2ShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                                   .If(showType == W2ShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                                   .Statistics(out stats)
                                   .If(orderBy == W2SortOptions.Name, q => q.OrderBy(x => x.Data_EmployeeLastName))
                                   .If(orderBy == W2SortOptions.Name, q => q.ThenBy(x => x.Data_EmployeeFirstName))
                                   .If(orderBy == W2SortOptions.SSN, q => q.OrderBy(x => x.Data_EmployeeSocialSecurity))
                                   .If(orderBy == W2SortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber))
                                   .If(orderBy == W2SortOptions.EmployeeNumber, q => q.OrderBy(x => x.Data_EmployeeNumber))
                                   .If(orderBy == W2SortOptions.LocationAndLastName, q => q.OrderBy(x => x.Data_EmployeeLocation))
                                   .If(orderBy == W2SortOptions.LocationAndLastName, q => q.ThenBy(x => x.Data_EmployeeLastName))
                                   .If(orderBy == W2SortOptions.LocationAndLastName, q => q.ThenBy(x => x.Data_EmployeeFirstName))
                                   .If(orderBy == W2SortOptions.LocationAndSSN, q => q.OrderBy(x => x.Data_EmployeeLocation))
                                   .If(orderBy == W2SortOptions.LocationAndSSN, q => q.ThenBy(x => x.Data_EmployeeSocialSecurity))
                                   .If(orderBy == W2SortOptions.LocationAndEmployeeNumber, q => q.OrderBy(x => x.Data_EmployeeLocation))
                                   .If(orderBy == W2SortOptions.LocationAndEmployeeNumber, q => q.ThenBy(x => x.Data_EmployeeNumber));

            return new W2SearchQueryResult
            {
                W2S = w2sQuery.Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize).Take(query.PagingModel.pageSize).As<W2>().ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };
        }

        #endregion
    }

    public class W2SearchQueryResult
    {
        public IList<W2> W2S { get; set; }

        public int Total { get; set; }

        public int Skipped { get; set; }
    }
}
