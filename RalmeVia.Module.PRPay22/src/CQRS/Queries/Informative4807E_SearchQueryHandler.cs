/*
 * Searches stored Informative4807E forms for one company through the I4807EIndex, narrowing them
 * by contractor, document type, e-file confirmation number and serial number as the query's flags
 * ask. Handle rejects a missing company id, composes the index query, then hands it with its
 * statistics and paging model to InformativeUntrackedCollectionHelper, which fills the returned
 * result.
 */
using System;
using System.Linq;
using simplyCQRS.Query;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807E_SearchQueryHandler : QueryHandler<Informative4807E_SearchQuery, Informative4807E_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807E_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the session's request cap to int.MaxValue so requests made through this
            // session are not stopped by the per-session limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807E_SearchQueryResult Handle(Informative4807E_SearchQuery query)
        {
            Informative4807E_SearchQueryResult result;

            // An empty company id is rejected just like a null one.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;

            // The company filter always applies. The last three steps add a type filter when
            // confirmation filtering is on but the number is blank: with
            // FilterByEFileConfirmationId true, EFileConfirmationNumber empty and DocumentType
            // Amended, only Amended forms remain even if FilterByDocumentType is false.
            var r480 = _session.Query<Informative4807E, I4807EIndex>().Customize(c =>
            {
                // Waits until the index reflects writes made up to now, so forms saved just before
                // the search are found.
                c.WaitForNonStaleResultsAsOfNow();
            }).Where(i480 => i480.CompanyId == companyId)
              .Statistics(out stats)
              .If(
              !string.IsNullOrWhiteSpace(query.ContractorId),
              q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
              .If(
                 query.FilterByDocumentType,
                 q => q.Where(x => x.DocumentType == query.DocumentType))
             .If(
                 query.FilterByEFileConfirmationId,
                 q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
              .If(
                 query.OnlyFormsWithoutEFileConfirmationlNumber,
                 q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
               .If(
                 query.OnlyFormsWithSerialNumber,
                 q => q.Where(x => x.SerialNumber > 0))
              .If(
                  query.FilterByEFileConfirmationId &&
                  string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                  query.DocumentType == DocumentType.Original,
                  q => q.Where(x => x.DocumentType == DocumentType.Original))
              .If(
                  query.FilterByEFileConfirmationId &&
                  string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                  query.DocumentType == DocumentType.Amended,
                  q => q.Where(x => x.DocumentType == DocumentType.Amended))
              .If(
                  query.FilterByEFileConfirmationId &&
                  string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) &&
                  query.DocumentType == DocumentType.Deleted,
                  q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The cast gives null if the helper returns a different result type.
            result = InformativeUntrackedCollectionHelper.GetCollection(_session,
                query.UntrackedCollection,
                query.PagingModel,
                r480,
                stats,
                new Informative4807E_SearchQueryResult()) as Informative4807E_SearchQueryResult;
            return result;
        }
    }
}
