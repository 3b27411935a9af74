/*
 * Searches one company's Informative4806SP documents through the I4806SPIndex RavenDB index and
 * returns the matches as an Informative4806SP_SearchQueryResult. The handler checks the company
 * id, then builds a LINQ query with chained If calls keyed on the query's flags and show and sort
 * options. It passes that query, its statistics, the paging model and an empty result to
 * InformativeUntrackedCollectionHelper, which produces what is returned. The constructor lifts the
 * session's request limit, and the helper uses that same session.
 */
using System;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Indexes;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4806SP_SearchQueryHandler : QueryHandler<Informative4806SP_SearchQuery, Informative4806SP_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4806SP_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // The session's request cap is raised to Int32.MaxValue, so the session does not stop
            // at its default request limit while this handler and the helper share it.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override Informative4806SP_SearchQueryResult Handle(Informative4806SP_SearchQuery query)
        {
            // A null or empty CompanyId is rejected before any database call, because every result
            // is scoped to one company.
            if (String.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // The index's CompanyId is compared with the value returned by GetStringId<Company>,
            // not with the raw value from the query.
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            // This is filled through the Statistics call in the query chain and handed to the
            // helper together with the query.
            RavenQueryStatistics statistics;

            var showOptions = query.ShowOptions;

            var sortOptions = query.SortOptions;

            // A ContractorId made only of whitespace adds no contractor filter. Printed keeps
            // forms with a non-empty confirmation number, and NotPrinted keeps those with a null
            // or empty one. When FilterByEFileConfirmationId is set with a blank number, a further
            // clause fixes DocumentType to whichever of Original, Amended or Deleted the query
            // names. Name sorts by last name, first name, then company name. SSN sorts by SSN,
            // then AlternateId.
            var informativeQuery = _session.Query<Informative4806SP, I4806SPIndex>()
                .Customize(c =>
                {
                    // Waiting for non-stale results as of now makes documents written before this
                    // query visible in the index, but it can delay the query until indexing
                    // catches up.
                    c.WaitForNonStaleResultsAsOfNow();
                    
                }).Where(i480 => i480.CompanyId == companyId)
                .Statistics(out statistics)
                .If(!String.IsNullOrWhiteSpace(query.ContractorId),
                    q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType,
                    q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId,
                    q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationNumber,
                    q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber,
                    q => q.Where(x => x.SerialNumber > 0))
                .If((query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber)
                && query.DocumentType == DocumentType.Original),
                    q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If((query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber)
                && query.DocumentType == DocumentType.Amended),
                    q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If((query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber)
                && query.DocumentType == DocumentType.Deleted),
                    q => q.Where(x => x.DocumentType == DocumentType.Deleted))
                .If(showOptions == Data.Enums.InformativeShowOptions.Printed,
                    q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                .If(showOptions == Data.Enums.InformativeShowOptions.NotPrinted,
                    q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                .If(sortOptions == Data.Enums.InformativeSortOptions.Name,
                    q => q
                        .OrderBy(x => x.Contractor.LastName)
                        .ThenBy(x => x.Contractor.FirstName)
                        .ThenBy(x => x.Contractor.CompanyName))
                .If(sortOptions == Data.Enums.InformativeSortOptions.SSN,
                    q => q
                        .OrderBy(x => x.Contractor.SSN)
                        .ThenBy(x => x.Contractor.AlternateId))
                .If(sortOptions == Data.Enums.InformativeSortOptions.SerialNumber,
                    q => q.OrderBy(x => x.SerialNumber));


            // The helper's return value is cast with as, so a return of any other type comes back
            // as null.
            return InformativeUntrackedCollectionHelper.GetCollection(_session,
                                                  query.UntrackedCollection,
                                                  query.PagingModel,
                                                  informativeQuery,
                                                  statistics,
                                                  new Informative4806SP_SearchQueryResult()) as Informative4806SP_SearchQueryResult;
        }
    }
}
