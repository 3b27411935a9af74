/*
 * Searches one company's 4807A informative forms through the RavenDB I4807AIndex and returns one
 * page of matches. The query narrows results by optional contractor, document type, confirmation
 * number and serial number options. After the index query is built with statistics capture, one of
 * two paths runs: an untracked fetch of the page, or a tracked ToList that also reports the
 * index's totals.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using simplyCQRS.Query;
using Raven.Client.Linq;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807A_SearchQueryHandler : QueryHandler<Informative4807A_SearchQuery, Informative4807A_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807A_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Raises RavenDB's per-session request cap to the largest int, so repeated use of this
            // session does not hit the limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807A_SearchQueryResult Handle(Informative4807A_SearchQuery query)
        {
            if (string.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;
            // Waits until the index has caught up with writes made before now, so recently saved
            // forms are found.
            var collections = _session.Query<Informative4807A, I4807AIndex>()
            .Customize(c => c.WaitForNonStaleResultsAsOfNow())            
            .Where(i480 => i480.CompanyId == companyId)
            .Statistics(out stats)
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
                // Paging example: page 3 with size 20 skips 40 and takes 20.
                var resultCollections = _session.GetUntrackedCollection<Informative4807A>(
                    collections
                    .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                    .Take(query.PagingModel.pageSize)
                    .As<Informative4807A>()
                    );

                // Total here is the count of the returned page, not the index-wide match count.
                return new Informative4807A_SearchQueryResult { Informative4807A = resultCollections, Total = resultCollections.Count };
            }

            // The list is built before stats is read in this initializer, because the statistics
            // are filled only once the query runs.
            return new Informative4807A_SearchQueryResult
            {
                Informative4807A = collections
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize)
                .As<Informative4807A>()
                .ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };
            
        }
    }
}
