/*
 * Searches Informative4807G documents through the I4807GIndex, always scoped to one company, and
 * adds optional filters taken from the query's flags. It then passes the built query, its
 * statistics, the paging model and the untracked flag to InformativeUntrackedCollectionHelper,
 * which fills the result object.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807G_SearchQueryHandler : QueryHandler<Informative4807G_SearchQuery, Informative4807G_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807G_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifting the per-session request cap to Int32.MaxValue stops RavenDB from throwing
            // when this session makes many round trips to the server.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override Informative4807G_SearchQueryResult Handle(Informative4807G_SearchQuery query)
        {
            // A null or empty company id fails here, before any query is sent, because every
            // search is scoped to a company.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;

            // Waiting for non-stale results as of now means documents written before this call are
            // included. Each If adds its Where only when its condition holds, so the active
            // filters combine with AND. In the last three Ifs, the confirmation flag with a blank
            // number adds a document type filter for Original, Amended or Deleted. For example,
            // flag true, number "" and type Amended keeps only Amended forms whose confirmation
            // number equals "".
            var collection = _session.Query<Informative4807G, I4807GIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats)
                
                .If(!string.IsNullOrWhiteSpace(query.ContractorId),
                    q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
             
                .If(query.FilterByDocumentType,
                    q => q.Where(x => x.DocumentType == query.DocumentType))

                .If(query.FilterByEFileConfirmationId,
                    q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))

                .If(query.OnlyFormsWithoutEFileConfirmationlNumber,
                    q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))

                .If(query.OnlyFormsWithSerialNumber,
                    q => q.Where(x => x.SerialNumber > 0))

                .If(query.FilterByEFileConfirmationId
                    && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber)
                    && query.DocumentType == DocumentType.Original,
                    q => q.Where(x => x.DocumentType == DocumentType.Original))

                .If(query.FilterByEFileConfirmationId
                    && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber)
                    && query.DocumentType == DocumentType.Amended,
                    q => q.Where(x => x.DocumentType == DocumentType.Amended))

                .If(query.FilterByEFileConfirmationId
                    && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber)
                    && query.DocumentType == DocumentType.Deleted,
                    q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The empty result is handed to the helper, which fills it.
            var result = new Informative4807G_SearchQueryResult();

            var collectionResult = InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, collection,
                stats, result);

            // Because this is an `as` cast, null is returned if the helper's value is not an
            // Informative4807G_SearchQueryResult.
            return collectionResult as Informative4807G_SearchQueryResult;
        }
    }
}
