/*
 * Runs a paged, filtered search over one company's informative returns of a given type, using a
 * RavenDB index. Handle fills in default status and sort names on the caller's paging model, turns
 * its free text into a wildcard search, and builds the index query from those values and the
 * query's flags. It then takes one page and returns it with total and skipped counts from the
 * query statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Client.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.AFS;
using RalmeVia.Module.PRPay17.Data.Entities.CCs;
using RalmeVia.Module.PRPay17.Data.Entities.CSVFiles;
using RalmeVia.Module.PRPay17.Data.Entities.EFileConfirmation;
using RalmeVia.Module.PRPay17.Data.Entities.Exports.NDNH;
using RalmeVia.Module.PRPay17.Data.Entities.FormInbox;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.Inventory;
using RalmeVia.Module.PRPay17.Data.Entities.Orders;
using RalmeVia.Module.PRPay17.Data.Entities.Payroll;
using RalmeVia.Module.PRPay17.Data.Entities.Reports;
using RalmeVia.Module.PRPay17.Data.Entities.TaxForms;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Indexes.AFS;
using RalmeVia.Module.PRPay17.Data.Indexes.CCs;
using RalmeVia.Module.PRPay17.Data.Indexes.EFileConfirmation;
using RalmeVia.Module.PRPay17.Data.Indexes.Exports.NDNH;
using RalmeVia.Module.PRPay17.Data.Indexes.FormInbox;
using RalmeVia.Module.PRPay17.Data.Indexes.Payroll;
using RalmeVia.Module.PRPay17.Data.Indexes.TaxForms;
using RalmeVia.Module.PRPay17.Data.Services.Billing;
using System.Collections.Concurrent;
using simplyCQRS.Query;
using Raven.Client;
using NLog;
using RalmeVia.Module.PRPay17.Data.Constants;
using Company = RalmeVia.Module.PRPay17.Data.Entities.Company;
using EFileConfirmationNumber = RalmeVia.Module.PRPay17.Data.Entities.EFileConfirmation.EFileConfirmationNumber;
using RalmeVia.Module.PRPay17.Data.Entities.CSVFiles.Imports;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesSearchQueryHandler : QueryHandler<InformativesSearchQuery, InformativesSearchQueryResult>
    {
        /// <summary>
        /// Serves both the company id lookup and the index query within one Handle call.
        /// </summary>
        private readonly IDocumentSession _session;

        public InformativesSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override InformativesSearchQueryResult Handle(InformativesSearchQuery query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var luceneQuery = string.Empty;
            // Each space-separated word becomes a contains-style wildcard term, and all terms must
            // match. For example, "john smith" becomes "*john* AND *smith*". Input that is only
            // spaces leaves the string empty, so no search clause is added.
            if (!string.IsNullOrEmpty(query.PagingModel.query))
            {
                luceneQuery = string.Join(" AND ",
                    query.PagingModel.query
                        .Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries)
                        .Select(w => string.Format("*{0}*", w))
                        .ToList());
            }

            // The defaults are written back into the caller's PagingModel, so the caller sees them
            // after Handle returns.
            if (string.IsNullOrWhiteSpace(query.PagingModel.status)){
                query.PagingModel.status = "All";
            }
            if (string.IsNullOrWhiteSpace(query.PagingModel.orderBy)){
                query.PagingModel.orderBy = "Name";
            }
            RavenQueryStatistics informativesStatistics;
            // Enum.Parse is case-sensitive here and throws ArgumentException when status or
            // orderBy is not a member name.
            var informativeShowOptions =
                (InformativeShowOptions)Enum.Parse(typeof(InformativeShowOptions), query.PagingModel.status);
            var informativeSortOptions =
                (InformativeSortOptions) Enum.Parse(typeof (InformativeSortOptions), query.PagingModel.orderBy);
            
            // The base filter limits results to the company and informative type. Statistics
            // captures counts for the whole filtered query before Skip and Take. Printed and
            // NotPrinted treat a null confirmation number the same as an empty one. Sorting by
            // Name orders by last name, then first name, then company name. Sorting by SSN breaks
            // ties by AlternateId. Skip uses a 1-based page: page 3 with size 20 skips 40 and
            // takes the next 20.
            var result = _session.Query<Informatives_InformativeReturnsIndex.Result, Informatives_InformativeReturnsIndex>()
                .Customize(c =>
                {
                    // Blocks until the index has processed writes made before this query, so
                    // recent changes appear in the results.
                    c.WaitForNonStaleResultsAsOfNow();
                    // Results are read-only projections, so the session does not track them for
                    // changes.
                    c.NoTracking();
                    c.NoCaching();
                })                .Where(i => i.CompanyId == companyId && i.InformativeType == query.InformativeType).Statistics(out informativesStatistics)
                .If(!string.IsNullOrWhiteSpace(luceneQuery), q => q.Search(x => x.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i => i.Contractor.Id == query.ContractorId))
                .If(query.FilterByEFileConfirmationId, q =>q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByAmendedFlag, q => q.Where(x => x.Amended == query.Amended))
                .If(informativeShowOptions == InformativeShowOptions.Printed, q=>q.Where(x=> (x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != "")))
                .If(informativeShowOptions == InformativeShowOptions.NotPrinted, q =>q.Where(x => (x.EFileConfirmationNumber == null) || x.EFileConfirmationNumber == ""))
                .If(informativeSortOptions == InformativeSortOptions.Name, q => q.OrderBy(x => x.Contractor.LastName))
                .If(informativeSortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.FirstName))
                .If(informativeSortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.CompanyName))
                .If(informativeSortOptions == InformativeSortOptions.SSN, q => q.OrderBy(x => x.Contractor.SSN))
                .If(informativeSortOptions == InformativeSortOptions.SSN, q => q.ThenBy(x => x.Contractor.AlternateId))
                .If(informativeSortOptions == InformativeSortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber))
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize).As<InformativeReturnBase>() 
                .ToList();
            // Total counts every match across all pages. For example, with 45 matches and page
            // size 20, page 3 holds 5 items and Total is 45.
            return new InformativesSearchQueryResult()
            {
                Informatives = result,
                Total = informativesStatistics.TotalResults,
                Skipped = informativesStatistics.SkippedResults
            };
        }
    }

    /// <summary>
    /// Holds one page of informative returns plus the counts a pager needs.
    /// </summary>
    public class InformativesSearchQueryResult
    {
        public List<InformativeReturnBase> Informatives { get; set; }
        /// <summary>
        /// Number of matches across all pages, not the size of Informatives.
        /// </summary>
        public int Total { get; set; }
        public int Skipped { get; set; }
    }
}
