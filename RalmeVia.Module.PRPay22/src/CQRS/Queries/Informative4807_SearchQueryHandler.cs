/*
 * Searches Informative4807 documents for one company through I4807Index and returns one page of
 * them in an Informative4807_SearchQueryResult. The handler builds a RavenDB LINQ queryable, adds
 * Where clauses chosen by flags on the query, and records query statistics. It then passes the
 * queryable, the statistics, the paging model, the untracked-collection option and an empty result
 * object to InformativeUntrackedCollectionHelper.GetCollection, which produces the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807_SearchQueryHandler : QueryHandler<Informative4807_SearchQuery, Informative4807_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // RavenDB throws once a session goes past its request cap, so the cap is set to
            // int.MaxValue to let this session's query and any later loads run without hitting it.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807_SearchQueryResult Handle(Informative4807_SearchQuery query)
        {
            // A null or empty CompanyId is rejected before anything is sent to the database, but a
            // whitespace-only value gets past this check.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // The index filter below compares against this converted id, not the raw
            // query.CompanyId.
            var companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);
            RavenQueryStatistics stats;
            // WaitForNonStaleResultsAsOfNow makes the query wait until the index has caught up
            // with writes made before it ran, so forms saved just before the search are included.
            // Statistics captures the totals the helper needs for paging. Each If adds its Where
            // only when its condition is true, and all added clauses are ANDed together. For
            // example, with FilterByEFileConfirmationId true, a blank EFileConfirmationNumber and
            // DocumentType Amended, the query keeps forms whose confirmation number equals the
            // blank value and whose DocumentType is Amended.
            // OnlyFormsWithoutEFileConfirmationlNumber matches both empty and null numbers.
            var informativesQueryable =
                _session.Query<Informative4807, I4807Index>().Customize(x => x.WaitForNonStaleResultsAsOfNow())
                        .Where(i480 => i480.CompanyId
                                       == companyId)
                        .Statistics(out stats)
                        .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                        .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                        .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                        .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                        .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                        .If(
                            query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original,
                            q => q.Where(x => x.DocumentType == DocumentType.Original))
                        .If(
                            query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended,
                            q => q.Where(x => x.DocumentType == DocumentType.Amended))
                        .If(
                            query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted,
                            q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The handler returns whatever the helper produces from the filtered queryable and
            // stats, cast to the concrete result type.
            var untrackedCollection = InformativeUntrackedCollectionHelper.GetCollection<Informative4807>(_session, query.UntrackedCollection, query.PagingModel, informativesQueryable, stats,
                                                                                                          new Informative4807_SearchQueryResult());
            return untrackedCollection as Informative4807_SearchQueryResult;
        }
    }

    public class Informative4807_SearchQueryResult : IInformativeSearchQueryResult<Informative4807>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807> Informative480 { get; set; }
    }
}
