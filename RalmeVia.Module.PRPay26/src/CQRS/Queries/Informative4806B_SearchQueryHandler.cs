/*
 * Finds Informative4806B records for one company, narrowed and ordered by flags on the incoming
 * query. Handle resolves the company id and builds a RavenDB query over I4806BIndex that waits for
 * fresh index results. It then adds each optional filter and sort only when its condition holds.
 * The query, its statistics holder, the paging model and the untracked collection are passed to
 * InformativeUntrackedCollectionHelper.GetCollection, which builds the result.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Data.Indexes;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4806B_SearchQueryHandler : QueryHandler<Informative4806B_SearchQuery, Informative4806B_SearchQueryResult>
    {
        readonly IDocumentSession _session;

        public Informative4806B_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts RavenDB's per-session request cap so that a search issuing many requests
            // through this session is not stopped by it.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        /// <summary>
        /// An empty CompanyId is rejected the same as a null one, both with ArgumentNullException.
        /// </summary>
        public override Informative4806B_SearchQueryResult Handle(Informative4806B_SearchQuery query)
        {
            /* ThrowIf */

            if (String.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            // Converts the incoming id into a Company document id string so it can be compared
            // with the CompanyId stored on each record.
            string companyId = _session.GetStringId<Company>(query.CompanyId);

            /* Filter */
            var informatives = _session.Query<Informative4806B, I4806BIndex>()
                .Customize(c =>
                {
                    // Waits until the index reflects writes made up to now, so records saved just
                    // before the search are included.
                    c.WaitForNonStaleResultsAsOfNow();
                })
                .Where(i480 => i480.CompanyId == companyId);

            // This is null here; Statistics fills it only when the query executes.
            var queryStatistics = default(RavenQueryStatistics);

            // Each If adds its clause only when its condition is true. For example, with
            // FilterByEFileConfirmationId set, a blank EFileConfirmationNumber and DocumentType
            // Amended, the query tests the number against that blank value and adds DocumentType
            // == Amended.
            var showOptions = query.ShowOptions;
            // Name sorts by LastName, FirstName, then CompanyName, and SSN sorts by SSN then
            // AlternateId. Each OrderBy must come before its ThenBy calls. Any other option leaves
            // the results unsorted.
            var sortOptions = query.SortOptions;

            /* Logic for filtering of 480B for printing & filing */
            var informativeForPrinting = informatives
                .Statistics(out queryStatistics)
                .If(!String.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If((query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && (query.DocumentType == DocumentType.Original)),
                    q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If((query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && (query.DocumentType == DocumentType.Amended)),
                    q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If((query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && (query.DocumentType == DocumentType.Deleted)),
                    q => q.Where(x => x.DocumentType == DocumentType.Deleted))
                .If(showOptions == InformativeShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != string.Empty))
                .If(showOptions == InformativeShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == string.Empty))
                .If(sortOptions == InformativeSortOptions.Name, q => q.OrderBy(x => x.Contractor.LastName))
                .If(sortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.FirstName))
                .If(sortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.CompanyName))
                .If(sortOptions == InformativeSortOptions.SSN, q => q.OrderBy(x => x.Contractor.SSN))
                .If(sortOptions == InformativeSortOptions.SSN, q => q.ThenBy(x => x.Contractor.AlternateId))
                .If(sortOptions == InformativeSortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber));

            // The as cast yields null if the helper returns any other type.
            var collection = InformativeUntrackedCollectionHelper.GetCollection<Informative4806B>(_session
                , query.UntrackedCollection, query.PagingModel, informativeForPrinting, queryStatistics, new Informative4806B_SearchQueryResult()) as Informative4806B_SearchQueryResult;

            return collection;
        }
    }
}
