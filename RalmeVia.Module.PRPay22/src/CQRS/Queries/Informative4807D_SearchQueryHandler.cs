/*
 * Runs a paged RavenDB search over Informative4807D forms through the I4807DIndex index, always
 * scoped to one company and narrowed by the optional filters on the query. The filtered query is
 * paged the same way in both branches. With UntrackedCollection set, the page goes through
 * GetUntrackedCollection. Otherwise it is listed directly, and the totals come from RavenDB's
 * query statistics.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807D_SearchQueryHandler : QueryHandler<Informative4807D_SearchQuery, Informative4807D_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

		public Informative4807D_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the session's request limit to Int32.MaxValue, so RavenDB does not cap how
            // many requests this session may make.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override Informative4807D_SearchQueryResult Handle(Informative4807D_SearchQuery query)
        {
            // A null or empty CompanyId stops the search before any query reaches the store.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics ravenQueryStatistics;

            // WaitForNonStaleResultsAsOfNow makes the index catch up to writes made up to now, so
            // recently saved forms appear. ravenQueryStatistics is only filled once the query
            // executes, so it may be read only after ToList.
            var ravenQuery = _session.Query<Informative4807D, I4807DIndex>().Customize(c => { c.WaitForNonStaleResultsAsOfNow(); })
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out ravenQueryStatistics)
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
        		.If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            if (query.UntrackedCollection)
            {
                // Pages count from 1: currentPage 3 with pageSize 20 skips 40 documents and takes
                // 20.
                var listResult = _session.GetUntrackedCollection(
                    ravenQuery.Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                        .Take(query.PagingModel.pageSize).As<Informative4807D>()
                    );

                return new Informative4807D_SearchQueryResult()
                {
                    Informative4807D = listResult,
                    Total = listResult.Count
                };
            }

            return new Informative4807D_SearchQueryResult()
            {
                Informative4807D = ravenQuery.Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                     .Take(query.PagingModel.pageSize).As<Informative4807D>().ToList(),
                Total = ravenQueryStatistics.TotalResults,
                Skipped = ravenQueryStatistics.SkippedResults
            };
        }
    }

    public class Informative4807D_SearchQueryResult
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public System.Collections.Generic.List<Informative4807D> Informative4807D { get; set; }
    }
}
