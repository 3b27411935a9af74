/*
 * Defines the search criteria for 4807 informative returns and the handler that turns them into a
 * paged RavenDB query over I4807Index. Handle rejects a missing company id and limits results to
 * that company. It waits for the index to be current, adds each filter a flag switches on, and
 * returns the requested page together with the query statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4807_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }

        /// <summary>
        /// Each boolean switches on one extra condition, and every condition that is switched on
        /// must hold. For example, OnlyFormsWithSerialNumber keeps only forms whose SerialNumber is
        /// above zero.
        /// </summary>
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        /// <summary>
        /// EFileConfirmationNumber is compared only when FilterByEFileConfirmationId is set. The
        /// without-number flag instead keeps forms whose number is empty or null.
        /// </summary>
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByDocumentType { get; set; }
        public string EFileConfirmationNumber { get; set; }

        /// <summary>
        /// Compared against each form's DocumentType only when FilterByDocumentType is true.
        /// </summary>
        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// Supplies currentPage, counted from 1, and pageSize. It must be set, because Handle reads
        /// it without a null check.
        /// </summary>
        public InformativePagingModel PagingModel { get; set; }
    }

    public class Informative4807_SearchQueryHandler : QueryHandler<Informative4807_SearchQuery, Informative4807_SearchQueryResult>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public Informative4807_SearchQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override Informative4807_SearchQueryResult Handle(Informative4807_SearchQuery query)
        {
            // CompanyId is required, and an empty or null value stops the search before any query
            // is built.
            if (string.IsNullOrEmpty(query.CompanyId)) throw new ArgumentNullException("CompanyId");
            var companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);

            // stats is bound through Statistics and gets its values when ToList executes the
            // query. Total is the number of matches before paging, and Skipped is the value the
            // server reports.
            Raven.Client.RavenQueryStatistics stats;
            var baseQuery = _session.Query<Informative4807, I4807Index>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats);

            var informativeSearchQuery = baseQuery
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber,
                    q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0));

            // With a currentPage of 1 and a pageSize of 25, the skip is 0 and up to 25 forms are
            // returned.
            return new Informative4807_SearchQueryResult
            {
                Informative4807 = informativeSearchQuery
                    .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                    .Take(query.PagingModel.pageSize)
                    .As<Informative4807>().ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };
        }
    }

    public class Informative4807_SearchQueryResult
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807> Informative4807 { get; set; }
    }
}
