/*
 * Searches one company's 4806C informative records through RavenDB and returns a page of them
 * built by a shared helper. Handle checks the company id, then builds a LINQ query over the
 * I4806CIndex index by chaining filters and orderings chosen by the query's flags and options. It
 * passes that unexecuted query, its statistics holder and the same session to
 * InformativeUntrackedCollectionHelper, which produces the result object.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Data.Extensions;
using RalmeVia.Module.PRPay26.Models;
using RalmeVia.Module.PRPay26.Data.Indexes;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using Raven.Client;
using simplyCQRS.Query;
using Raven.Client.Linq;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4806C_SearchQueryHandler : QueryHandler<Informative4806C_SearchQuery, Informative4806C_SearchQueryResult>
    {
        /// <summary>
        /// Injected session used both for building the query and by the collection helper.
        /// </summary>
        private readonly IDocumentSession _session;
        public Informative4806C_SearchQueryHandler(IDocumentSession session) {
            _session = session;
            // Lifts RavenDB's per-session request cap, since the helper may issue further requests
            // on this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4806C_SearchQueryResult Handle(Informative4806C_SearchQuery query) {
            // An empty company id is rejected rather than searching without the mandatory company
            // filter.
            if (string.IsNullOrEmpty(query.CompanyId)) {
                throw new ArgumentNullException("CompanyId");
            }

            // The converted id, not the raw query value, is what the CompanyId filter compares
            // against.
            var companyId = _session.GetStringId<RalmeVia.Module.PRPay26.Data.Entities.Company>(query.CompanyId);
            // Filled by Statistics below once the query runs, so the helper can read totals such
            // as result counts.
            RavenQueryStatistics queryStats;
            var showOptions = query.ShowOptions;
            var sortOptions = query.SortOptions;

            // Waits for the index to include writes made before this call. Each If pairs a
            // condition with a query change, and the ThenBy steps depend on the OrderBy before
            // them under the same sort option, so that order must stay. Printed and NotPrinted
            // both treat null and empty confirmation numbers alike.
            var queryable = _session.Query<Informative4806C, I4806CIndex>().Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out queryStats)
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, 
                    x=> x.Where(i => i.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, 
                    x => x.Where(i => i.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, 
                    x => x.Where(i => i.DocumentType == DocumentType.Deleted))
                .If(showOptions == InformativeShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                .If(showOptions == InformativeShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                .If(sortOptions == InformativeSortOptions.Name, q => q.OrderBy(x => x.Contractor.LastName))
                .If(sortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.FirstName))
                .If(sortOptions == InformativeSortOptions.Name, q => q.ThenBy(x => x.Contractor.CompanyName))
                .If(sortOptions == InformativeSortOptions.SSN, q => q.OrderBy(x => x.Contractor.SSN))
                .If(sortOptions == InformativeSortOptions.SSN, q => q.ThenBy(x => x.Contractor.AlternateId))
                .If(sortOptions == InformativeSortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber));
                    
            // The as cast yields null if the helper returns something other than an
            // Informative4806C_SearchQueryResult.
            return InformativeUntrackedCollectionHelper.GetCollection<Informative4806C>(_session, query.UntrackedCollection, query.PagingModel, queryable, queryStats, new Informative4806C_SearchQueryResult()) as Informative4806C_SearchQueryResult;
        }
    }
}
