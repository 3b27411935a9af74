/*
 * Runs a search for 4806B informative forms belonging to one company. The handler builds a RavenDB
 * query over I4806BIndex, always scoped to the company, and adds each optional filter only when
 * its query flag is set. It does not run the query itself: the query and its statistics go to
 * InformativeUntrackedCollectionHelper, which receives a new result object to fill.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    #region Referencias

    using System;
    using Raven.Client;
    using Raven.Client.Linq;
    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay22.Data.Indexes;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;

    #endregion

    public class Informative4806B_SearchQueryHandler :
        simplyCQRS.Query.QueryHandler<Informative4806B_SearchQuery, Informative4806B_SearchQueryResult>
    {
        #region Interfaz IQueryHandler<Informative4806B_SearchQuery,  Informative4806B_SearchQueryResult> miembros

        #region Atributos

        /// <summary>
        /// The session injected by the constructor; the id conversion and the query both go through
        /// it, and it is also passed on to the helper.
        /// </summary>
        private readonly IDocumentSession _session;

        #endregion

        #region Constructors

        public Informative4806B_SearchQueryHandler(IDocumentSession session)
        {
            this._session = session;
            // Raises the per-session request limit to int.MaxValue, so the number of requests made
            // through this session is not capped.
            this._session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        #endregion

        public override Informative4806B_SearchQueryResult Handle(Informative4806B_SearchQuery query)
        {
            // A null or empty company id throws before any query is built, so the search always
            // has a company filter.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // Converts the given id into the string document id of a Company, so it can be
            // compared with the stored CompanyId values.
            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;
            // WaitForNonStaleResultsAsOfNow makes the index include writes made up to now.
            // Statistics are filled in once the query runs. Example: with
            // FilterByEFileConfirmationId true, a blank number and DocumentType Amended, the query
            // matches that blank number and also requires DocumentType Amended, even when
            // FilterByDocumentType is false.
            IRavenQueryable<Informative4806B> documents =
                this._session.Query<Informative4806B, I4806BIndex>()
                    .Customize(c => { c.WaitForNonStaleResultsAsOfNow(); })
                    .Where(i480 => i480.CompanyId == companyId)
                    .Statistics(out stats)
                    .If(!string.IsNullOrWhiteSpace(query.ContractorId),
                        q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                    .If(query.FilterByDocumentType,
                        q => q.Where(x => x.DocumentType == query.DocumentType))
                    .If(query.FilterByEFileConfirmationId,
                        q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                    .If(query.OnlyFormsWithoutEFileConfirmationlNumber,
                        q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                    .If(query.OnlyFormsWithSerialNumber,
                        q => q.Where(x => x.SerialNumber > 0L))
                    .If(query.FilterByEFileConfirmationId && (string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original),
                        q => q.Where(x => x.DocumentType == DocumentType.Original))
                    .If(query.FilterByEFileConfirmationId && (string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended),
                        q => q.Where(x => x.DocumentType == DocumentType.Amended))
                    .If(query.FilterByEFileConfirmationId && (string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted),
                        q => q.Where(x => x.DocumentType == DocumentType.Deleted));

            // Executar a query 
            return InformativeUntrackedCollectionHelper.GetCollection<Informative4806B>(this._session, query.UntrackedCollection, query.PagingModel, documents, stats, new Informative4806B_SearchQueryResult()) as Informative4806B_SearchQueryResult;
        }

        #endregion
    }
}
