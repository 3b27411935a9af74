/*
 * Runs a company-scoped search for Informative4806D forms. Handle builds a RavenDB query on the
 * I4806DIndex index and waits for results that include writes made before the query. It then
 * chains optional filters driven by flags on the query object. The filtered query, its statistics
 * holder and the paging settings go to InformativeUntrackedCollectionHelper, which builds the
 * result using the constructor's session.
 */
using System;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Execute the search query
    /// </summary>
    public class Informative4806D_SearchQueryHandler : QueryHandler<Informative4806D_SearchQuery, Informative4806D_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        /// <summary>
        /// The session is kept for the handler's lifetime and passed to the collection helper, so
        /// the request cap raised here also applies to requests the helper makes through it.
        /// </summary>
        public Informative4806D_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;

            // Needed for search query.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        /// <summary>
        /// A null or empty CompanyId throws ArgumentNullException, but a whitespace-only value
        /// passes. If the helper returns another type, the "as" cast yields null.
        /// </summary>
        public override Informative4806D_SearchQueryResult Handle(Informative4806D_SearchQuery query)
        {
            // CompanyId cannot be empty
            if (string.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            // The filters compare against this converted id, not the raw CompanyId from the query.
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            // Filled by the Statistics call when the query executes, then passed to the helper
            // along with the query.
            RavenQueryStatistics statistics;

            // Example: with FilterByEFileConfirmationId true, EFileConfirmationNumber blank and
            // DocumentType Amended, only the Amended condition among the last three holds. That
            // adds DocumentType == Amended alongside the comparison with the blank confirmation
            // number.
            var searchResult = 
                _session.Query<Informative4806D, I4806DIndex>()
                        .Customize(c => { c.WaitForNonStaleResultsAsOfNow(); })
                        .Where(x => x.CompanyId == companyId)
                        .Statistics(out statistics)
                        .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(x => x.Contractor.Id == query.ContractorId))
                        .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                        .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                        .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == String.Empty || x.EFileConfirmationNumber == null))
                        .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                        .If(query.FilterByEFileConfirmationId && String.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
                        .If(query.FilterByEFileConfirmationId && String.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                        .If(query.FilterByEFileConfirmationId && String.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // Return the collection.
            var searchQueryResult = InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, searchResult, statistics, new Informative4806D_SearchQueryResult());

            // Return result.
            return searchQueryResult as Informative4806D_SearchQueryResult;
        }
    }
}
