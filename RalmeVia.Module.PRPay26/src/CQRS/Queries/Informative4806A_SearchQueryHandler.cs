/*
 * Searches one company's Informative4806A forms for a query. The handler checks that a company id
 * was given, turns it into a Company document id, then builds a RavenDB query over the I4806AIndex
 * index that waits for non-stale results and adds filters and sort order through chained
 * conditional If clauses. The unexecuted query and its statistics holder then go to
 * InformativeUntrackedCollectionHelper, which fills the result with the requested page.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay26.Data;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Indexes;
using Raven.Client.Linq;
using simplyCQRS.Query;
using Raven.Client.Extensions;
using Raven.Client;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;

namespace RalmeVia.Module.PRPay26.CQRS.Queries {
    public class Informative4806A_SearchQueryHandler : QueryHandler<Informative4806A_SearchQuery, Informative4806A_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4806A_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Sets the session's request cap to its maximum so that many requests through this one
            // session do not hit the client's per-session request limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4806A_SearchQueryResult Handle(Informative4806A_SearchQuery query)
        {
            // A null or empty CompanyId is rejected with ArgumentNullException naming "CompanyId",
            // so the query never runs without a company scope.
            if (string.IsNullOrEmpty(query.CompanyId)) {
                throw new ArgumentNullException("CompanyId");
            }

            // The Where clause below compares against this resolved id, not the raw
            // query.CompanyId.
            var companyId                   = _session.GetStringId<Company>(query.CompanyId);
            var showOptions					= query.ShowOptions;
            var sortOptions					= query.SortOptions;

            // Declared without a value; Statistics(out statistics) binds it to the query, and it
            // is handed on with the query.
            RavenQueryStatistics statistics;
            // The company match is always applied. For example, FilterByEFileConfirmationId with a
            // blank number and DocumentType Amended keeps only Amended forms whose confirmation
            // number equals that blank value. Printed keeps forms with a non-empty confirmation
            // number and NotPrinted those with none. Name sorts by last name, first name, then
            // company name; SSN by SSN, then AlternateId.
            var q = _session.Query<Informative4806A, I4806AIndex>()
                .Customize(c => {
                    // Waits until the index has caught up with writes made up to now, so forms
                    // saved just before the search are included.
                    c.WaitForNonStaleResultsAsOfNow();
                })
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out statistics)
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByEFileConfirmationId && 
                    string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && 
                    query.DocumentType == DocumentType.Original, 
                    q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && 
                    string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                    query.DocumentType == DocumentType.Amended, 
                    q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && 
                    string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && 
                    query.DocumentType == DocumentType.Deleted, 
                    q => q.Where(x => x.DocumentType == DocumentType.Deleted))
                .If(showOptions == InformativeShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                .If(showOptions == InformativeShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                .If(sortOptions == InformativeSortOptions.Name, q => q.OrderBy(x => x.Contractor.LastName))
                .If(sortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.FirstName))
                .If(sortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.CompanyName))
				.If(sortOptions == InformativeSortOptions.SSN, q => q.OrderBy(x => x.Contractor.SSN))
                .If(sortOptions == InformativeSortOptions.SSN, q => q.ThenBy(x => x.Contractor.AlternateId))
				.If(sortOptions == InformativeSortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber))
                ;

            // The cast uses as, so if the helper's return value is not an
            // Informative4806A_SearchQueryResult, the caller gets null instead of an exception.
            return InformativeUntrackedCollectionHelper.GetCollection<Informative4806A>(_session, query.UntrackedCollection, query.PagingModel, q, statistics, new Informative4806A_SearchQueryResult()) as Informative4806A_SearchQueryResult;
        }
    }
}
