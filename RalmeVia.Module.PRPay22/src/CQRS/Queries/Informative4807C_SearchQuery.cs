/*
 * Searches the Informative4807C records of one company through I4807CIndex. The query object
 * carries the criteria: flags switch optional filters on, and the string and enum fields hold the
 * values those filters compare against. The handler builds one Raven LINQ query from these
 * criteria. It then passes the query, its statistics, the paging model and the untracked flag to
 * InformativeUntrackedCollectionHelper.GetCollection, which builds the result.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// CompanyId must be set. EFileConfirmationNumber and DocumentType are read only when
    /// FilterByEFileConfirmationId or FilterByDocumentType is true.
    /// </summary>
    public class Informative4807C_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        /// <summary>
        /// Matches forms whose number is null or empty. It is independent of
        /// FilterByEFileConfirmationId, so using both with a non-empty number matches nothing.
        /// </summary>
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByDocumentType { get; set; }
        public bool UntrackedCollection { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public DocumentType DocumentType { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }

    public class Informative4807C_SearchQueryHandler :
        QueryHandler<
            Informative4807C_SearchQuery,
            Informative4807C_SearchQueryResult
            >
    {
        private readonly IDocumentSession _session;

        public Informative4807C_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;

            //We use the maximum possible value because the process of filtering informatives can involve multiple requests (more than 30) to the database. 
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        /// <summary>
        /// Throws ArgumentNullException when CompanyId is null or empty. Otherwise every active
        /// filter below adds its own Where, so the filters combine with AND.
        /// </summary>
        public override Informative4807C_SearchQueryResult Handle(Informative4807C_SearchQuery query)
        {
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new System.ArgumentNullException("CompanyId");
            }

            string companyId = _session.GetStringId<Company>(query.CompanyId);

            // Filled by Statistics(...) when the query runs, and handed to the helper with the
            // query.
            RavenQueryStatistics statistics;
            // When FilterByEFileConfirmationId is set with a blank number, the last three If
            // blocks filter by DocumentType even if FilterByDocumentType is false. For example,
            // DocumentType Amended drops Original and Deleted forms.
            var informatives = _session.Query<Informative4807C, I4807CIndex>()
                .Customize(c =>
                {
                    // Waits until the index has processed writes made before this query, so
                    // recently saved forms are included.
                    c.WaitForNonStaleResultsAsOfNow();
                })
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out statistics)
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
                .If(
                    query.FilterByEFileConfirmationId &&
                    string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                    query.DocumentType == DocumentType.Original,
                    q => q
                        .Where(x =>
                            (x.DocumentType != DocumentType.Amended) && (x.DocumentType != DocumentType.Deleted)))
                .If(
                    query.FilterByEFileConfirmationId &&
                    string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                    query.DocumentType == DocumentType.Amended,
                    q => q
                        .Where(x => x.DocumentType != DocumentType.Original && x.DocumentType != DocumentType.Deleted))
                .If(
                    query.FilterByEFileConfirmationId &&
                    string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                    query.DocumentType == DocumentType.Deleted,
                    q => q
                        .Where(x =>
                            (x.DocumentType != DocumentType.Amended) && (x.DocumentType != DocumentType.Original)));

            // A new empty result is passed in. The as cast gives null if the helper returns any
            // other type.
            return InformativeUntrackedCollectionHelper
                .GetCollection(_session, query.UntrackedCollection, query.PagingModel, informatives, statistics,
                    new Informative4807C_SearchQueryResult()) as Informative4807C_SearchQueryResult;
        }
    }

    /// <summary>
    /// Implements IInformativeSearchQueryResult&lt;Informative4807C&gt; so the shared helper can
    /// accept it.
    /// </summary>
    public class Informative4807C_SearchQueryResult : IInformativeSearchQueryResult<Informative4807C>
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807C> Informative480 { get; set; }
    }
}
