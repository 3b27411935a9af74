/*
 * Answers a paged search for one company's informative returns of a single type. Handle turns the
 * free text into an AND-joined wildcard Lucene term and fills in default status and sort values.
 * It then builds one query over the returns index, adding each filter and ordering step only when
 * its flag or option applies. It returns the requested page together with totals read from the
 * query statistics.
 */
using System.Linq;
using Raven.Client;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesSearchQueryHandler : simplyCQRS.Query.QueryHandler<InformativesSearchQuery, InformativesSearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public InformativesSearchQueryHandler(IDocumentSession session)
        {
            // Lifts the session's per-request cap so that repeated use of this shared session does
            // not throw once the default limit is reached.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        /// <summary>
        /// Writes the status and sort defaults back onto the caller's paging model, so the caller
        /// sees "All" and "Name" after the call when it sent blanks.
        /// </summary>
        public override InformativesSearchQueryResult Handle(InformativesSearchQuery query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            var luceneQuery = string.Empty;
            if (!string.IsNullOrEmpty(query.PagingModel.query))
            {
                // Splits on spaces only and drops empty pieces, so "john  smith" becomes "*john*
                // AND *smith*". A text made only of spaces yields an empty string, and the search
                // step is then skipped.
                luceneQuery = string.Join(" AND ",
                    query.PagingModel.query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(w => string.Format("*{0}*", w)).ToList());
            }

            if (string.IsNullOrWhiteSpace(query.PagingModel.status))
            {
                query.PagingModel.status = "All";
            }

            if (string.IsNullOrWhiteSpace(query.PagingModel.orderBy))
            {
                query.PagingModel.orderBy = "Name";
            }

            RavenQueryStatistics stats;
            // Enum.Parse is case-sensitive here and throws ArgumentException for a status or sort
            // name that is not a member of the enum.
            var showOption = (InformativeShowOptions)Enum.Parse(typeof(InformativeShowOptions), query.PagingModel.status);
            var sortOption = (InformativeSortOptions)Enum.Parse(typeof(InformativeSortOptions), query.PagingModel.orderBy);

            // Only the company and informative-type filter is always applied; each If adds its
            // step only when its condition is true. The two amended-flag branches exclude each
            // other, so at most one document-type value comes from that flag. The Name sort orders
            // by last name, then first name, then company name. The Deleted sort runs descending
            // on document type when Amended is set and ascending otherwise, then by SSN. Paging is
            // 1-based: currentPage 3 with pageSize 20 skips 40 results and takes 20.
            var informativesQuery = _session.Query<Informatives_InformativeReturnsIndex.Result, Informatives_InformativeReturnsIndex>()
                                                .Customize(c =>
                                                {
                                                    // Waits until the index has processed all writes
                                                    // made before this moment, so returns saved just
                                                    // before the search are included.
                                                    c.WaitForNonStaleResultsAsOfNow();
                                                    // Results are read for display only, so the session
                                                    // does not track them as loaded entities.
                                                    c.NoTracking();
                                                    c.NoCaching();
                                                })
                                            .Where(i => i.CompanyId == companyId && i.InformativeType == query.InformativeType)
                                                .Statistics(out stats)
                                            .If(!string.IsNullOrWhiteSpace(luceneQuery), q => q.Search(x => x.Query, luceneQuery, 1, SearchOptions.And, EscapeQueryOptions.AllowAllWildcards))
                                            .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i => i.Contractor.Id == query.ContractorId))
                                            .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                                            .If(query.FilterBySerialNumber, q => q.Where(x => x.SerialNumber == query.SerialNumber))
                                            .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                                            .If(query.FilterByAmendedFlag && query.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                                            .If(query.FilterByAmendedFlag && !query.Amended, q => q.Where(x => x.DocumentType == DocumentType.Original))
                                            .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                                            .If(showOption == InformativeShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                                            .If(showOption == InformativeShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                                                .If(sortOption == InformativeSortOptions.Name, q => q.OrderBy(x => x.Contractor.LastName))
                                                .If(sortOption == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.FirstName))
                                                .If(sortOption == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.CompanyName))
                                                .If(sortOption == InformativeSortOptions.SSN, q => q.OrderBy(x => x.Contractor.SSN))
                                                .If(sortOption == InformativeSortOptions.SSN, q => q.ThenBy(x => x.Contractor.AlternateId))
                                                .If(sortOption == InformativeSortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber))
                                                .If(sortOption == InformativeSortOptions.Deleted && query.Amended, q => q.OrderByDescending(x => x.DocumentType))
                                                .If(sortOption == InformativeSortOptions.Deleted && !query.Amended, q => q.OrderBy(x => x.DocumentType))
                                                .If(sortOption == InformativeSortOptions.Deleted, q => q.ThenBy(x => x.Contractor.SSN))
                                                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                                                .Take(query.PagingModel.pageSize);

            // The statistics are filled only when ToList runs. Informatives is assigned first in
            // the initializer, so Total and Skipped are read after execution. Total counts every
            // match before Skip and Take are applied.
            return new InformativesSearchQueryResult
            {
                Informatives = informativesQuery.As<InformativeReturnBase>().ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };
        }
    }
}
