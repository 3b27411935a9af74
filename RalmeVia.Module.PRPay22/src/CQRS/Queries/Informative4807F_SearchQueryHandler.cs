/*
 * Builds a RavenDB query over I4807FIndex for Informative4807F forms of one company and adds
 * further filters from the Informative4807F_SearchQuery flags. The query is not run here; it is
 * handed with its statistics and paging model to InformativeUntrackedCollectionHelper, which fills
 * a new result.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807F_SearchQueryHandler : QueryHandler<Informative4807F_SearchQuery, Informative4807F_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807F_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the client's per-session request cap on the injected session, which also
            // affects any other code sharing that session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807F_SearchQueryResult Handle(Informative4807F_SearchQuery query)
        {
            // CompanyId is the only required criterion: null or empty throws, but a
            // whitespace-only id passes.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // Converts the incoming id to the stored string id form for Company so the Where
            // compares like with like; ContractorId is compared as given.
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics queryStatistics;

            var informatives = _session.Query<Informative4807F, I4807FIndex>()
                .Customize(c =>
                {
                    // Waits until the index reflects writes made before this query, so recently
                    // saved forms are not missed.
                    c.WaitForNonStaleResultsAsOfNow();
                })
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out queryStatistics)

                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The cast yields null if the helper returns another result type.
            return InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, informatives, queryStatistics, new Informative4807F_SearchQueryResult()) as Informative4807F_SearchQueryResult;
        }
    }

    /// <summary>
    /// CompanyId must be set for the handler above; PagingModel and UntrackedCollection go to the
    /// helper as given.
    /// </summary>
    public class Informative4807F_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool FilterByDocumentType { get; set; }

        public bool UntrackedCollection { get; set; }

        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }
}
