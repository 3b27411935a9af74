/*
 * Finds Informative4806SP forms for one company through the I4806SPIndex in RavenDB and adds one
 * filter for each option switched on in the search query. It then hands the unexecuted query and
 * its statistics to InformativeUntrackedCollectionHelper.GetCollection, which builds the result
 * that is returned.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806SP_SearchQueryHandler : QueryHandler<Informative4806SP_SearchQuery, Informative4806SP_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4806SP_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the per-session request limit so that later calls on this session are not
            // stopped by RavenDB's default cap.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4806SP_SearchQueryResult Handle(Informative4806SP_SearchQuery query)
        {
            // A missing company id fails here, before any query runs, because every search is
            // scoped to one company.
            if (String.IsNullOrEmpty(query.CompanyId)) { throw new ArgumentNullException("CompanyId"); }

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;
            // Waits for the index to catch up with the writes made so far and records statistics
            // into stats for the helper, and each If adds its Where only when its condition holds.
            var informatives = _session.Query<Informative4806SP, I4806SPIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats)
                .If(!String.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(query.FilterByEFileConfirmationId && String.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original,
                    q => q.Where(x => x.DocumentType == DocumentType.Original))
                .If(query.FilterByEFileConfirmationId && String.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended,
                    q => q.Where(x => x.DocumentType == DocumentType.Amended))
                .If(query.FilterByEFileConfirmationId && String.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted,
                    q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The as cast yields null if the helper returns an object of another type.
            return InformativeUntrackedCollectionHelper.GetCollection<Informative4806SP>(_session, query.UntrackedCollection, query.PagingModel, informatives, stats, new Informative4806SP_SearchQueryResult())
                as Informative4806SP_SearchQueryResult;
        }
    }
}
