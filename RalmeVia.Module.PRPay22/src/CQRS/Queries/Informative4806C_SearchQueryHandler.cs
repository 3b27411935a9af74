/*
 * Runs a company-scoped search over 4806C informatives and hands the filtered query to a shared
 * helper that pages it and fills the result. Handle checks CompanyId, converts it to the stored
 * id, and builds a RavenDB query on I4806CIndex that waits for results current as of now. It then
 * stacks optional filters chosen by the query's flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806C_SearchQueryHandler : QueryHandler<Informative4806C_SearchQuery, Informative4806C_SearchQueryResult>
    {
        /// <summary>
        /// Shared with the collection helper, which runs the query on this session.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806C_SearchQueryHandler(IDocumentSession session) {
            _session = session;
            // Lifts the per-session request cap to int.MaxValue, so the session does not stop at
            // its default request limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        /// <summary>
        /// Because of the as cast, this returns null if the helper gives back an object of another
        /// type.
        /// </summary>
        public override Informative4806C_SearchQueryResult Handle(Informative4806C_SearchQuery query) {
            // A null or empty CompanyId stops the search before any query is sent.
            if (string.IsNullOrEmpty(query.CompanyId)) {
                throw new ArgumentNullException("CompanyId");
            }

            // The company filter below compares against this converted id, not the raw CompanyId.
            var companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);

            RavenQueryStatistics stats;
            // Each If adds its Where only when its condition holds, and stats is filled when the
            // helper runs the query. When FilterByEFileConfirmationId is set with a blank number,
            // the last three Ifs add a document type filter even if FilterByDocumentType is false.
            // For example, a blank number with Amended keeps only Amended forms whose confirmation
            // number equals that blank value.
            var informatives = _session.Query<Informative4806C, I4806CIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats)
                //If contractor is set then filter by it
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                //I480C Specific Code Below
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && (query.DocumentType == DocumentType.Original),
                    q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && (query.DocumentType == DocumentType.Amended),
                    q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && (query.DocumentType == DocumentType.Deleted),
                    q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // Untracked collection
            return InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, informatives, stats, new Informative4806C_SearchQueryResult()) as Informative4806C_SearchQueryResult;
        }
    }

    /// <summary>
    /// Handle passes a new instance of this to the helper and returns what comes back.
    /// </summary>
    public class Informative4806C_SearchQueryResult : IInformativeSearchQueryResult<Informative4806C>
    {
        public int Total { get; set; }

        public int Skipped { get; set; }

        public List<Informative4806C> Informative480 { get; set; }
    }
}
