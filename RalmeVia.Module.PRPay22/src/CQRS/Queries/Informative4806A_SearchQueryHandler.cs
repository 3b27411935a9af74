/*
 * Builds a filtered index query over 4806A informatives for one company and hands it to
 * InformativeUntrackedCollectionHelper, which produces the paged result. Handle first checks the
 * company id and resolves it through GetStringId<Company>. It then chains optional filters, each
 * applied only when its flag or condition holds, and captures query statistics for the helper.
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

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806A_SearchQueryHandler : QueryHandler<Informative4806A_SearchQuery, Informative4806A_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4806A_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Raises the per-session request cap to its highest value, so later requests on this
            // session are not stopped by that limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override Informative4806A_SearchQueryResult Handle(Informative4806A_SearchQuery query)
        {
            // A null or empty company id fails fast, but a whitespace-only id passes this check.
            if(string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);
            RavenQueryStatistics stats;

            // WaitForNonStaleResultsAsOfNow makes the index include writes made before this call.
            // The stats variable is filled when the query runs and goes to the helper with it.
            var queryable = _session.Query<Informative4806A, I4806AIndex>()
                                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                                .Where(i480 => i480.CompanyId == companyId)
                                .Statistics(out stats)
                                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                                .If(query.OnlyFormsWithoutEFileConfirmationNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
                                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
                                .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // The as cast yields null if the helper returns a result of another type.
            return InformativeUntrackedCollectionHelper.GetCollection(_session, query.UntrackedCollection, query.PagingModel, queryable, stats, new Informative4806A_SearchQueryResult()) as Informative4806A_SearchQueryResult;
        }
    }
}
