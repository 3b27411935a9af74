/*
 * Searches a company's Informative4807B forms through the I4807BIndex and returns one page of them
 * with a total count. Handle checks the company id and passes it through GetStringId. It then
 * builds a Raven query filtered by company, captures query statistics and stacks optional filters
 * chosen by the query's flags. The unexecuted query, the statistics and the paging model then go
 * to InformativeUntrackedCollectionHelper, which fills the Informative4807B_SearchQueryResult.
 */
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay26.Models;
using RalmeVia.Module.PRPay26.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;
using System.Collections.Generic;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4807B_SearchQueryHandler : QueryHandler<Informative4807B_SearchQuery, Informative4807B_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807B_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the client's per-session request cap, so a session used for many queries is
            // not stopped by the default limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }
        
        public override Informative4807B_SearchQueryResult Handle(Informative4807B_SearchQuery query)
        {
            // CompanyId is required; null or empty throws before any query runs.
            if (string.IsNullOrEmpty(query.CompanyId)) { throw new ArgumentNullException("CompanyId"); }
            // The id is passed through GetStringId for the Company entity, and the returned value,
            // not the raw input, is what each form's CompanyId is compared with.
            var companyId = _session.GetStringId<RalmeVia.Module.PRPay26.Data.Entities.Company>(query.CompanyId);
            RavenQueryStatistics totalRecordsStatistics;

            // Waiting for non-stale results makes the index include writes made before this query,
            // so just-saved forms appear. The statistics out-parameter carries the total match
            // count to the helper for paging. When FilterByEFileConfirmationId is set and the
            // number is blank, the last three steps add a DocumentType match for Original, Amended
            // or Deleted. For example, with DocumentType Amended and a blank number, only Amended
            // forms are kept.
            var result = _session.Query<Informative4807B, RalmeVia.Module.PRPay26.Data.Indexes.I4807BIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out totalRecordsStatistics)
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The cast uses as, so the handler returns null if the helper hands back anything
            // other than an Informative4807B_SearchQueryResult.
            return InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, result, totalRecordsStatistics, new Informative4807B_SearchQueryResult()) as Informative4807B_SearchQueryResult;
        }
    }

    public class Informative4807B_SearchQueryResult : IInformativeSearchQueryResult<Informative4807B>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807B> Informative480 { get; set; }
    }
}
