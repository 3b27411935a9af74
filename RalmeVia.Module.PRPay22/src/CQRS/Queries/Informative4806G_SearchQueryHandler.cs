/*
 * Searches a company's 4806G informative forms and returns one page of them along with a total
 * count. The handler requires a company id, queries the I4806GIndex index for that company's
 * forms, and adds optional filters from the query object: contractor, document type, e-file
 * confirmation number, a missing confirmation number, and a positive serial number. Query
 * statistics are captured so the collection helper can fill in the totals and the page described
 * by the paging model.
 */
using System;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using System.Linq;
using System.Linq.Expressions;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806G_SearchQueryHandler : QueryHandler<Informative4806G_SearchQuery, Informative4806G_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4806G_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Raising the session's request cap to Int32.MaxValue keeps RavenDB from throwing when
            // one session sends many requests while this query is handled.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue; // change the limit   
        }

        public override Informative4806G_SearchQueryResult Handle(Informative4806G_SearchQuery query)
        {
            // Both null and empty company ids are rejected, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics statistics;

            // Waiting for non-stale results as of now makes the index include writes committed
            // before this call. The last three conditions fire when FilterByEFileConfirmationId is
            // set, the confirmation number is blank, and DocumentType is Original, Amended or
            // Deleted; each then filters on that type even if FilterByDocumentType is false.
            var informativeQuery =
                _session.Query<Informative4806G, I4806GIndex>().Customize(c => c.WaitForNonStaleResultsAsOfNow())
                    .Where(x => x.CompanyId == companyId)
                    .Statistics(out statistics)
                    .If(!String.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                    .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                    .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                    .If(query.OnlyFormsWithoutEFileConfirmationNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                    .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0)).If(query.FilterByEFileConfirmationId == true && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
                    .If(query.FilterByEFileConfirmationId == true && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                    .If(query.FilterByEFileConfirmationId == true && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            return InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, informativeQuery, statistics, new Informative4806G_SearchQueryResult()) as Informative4806G_SearchQueryResult;
        }
    }
}
