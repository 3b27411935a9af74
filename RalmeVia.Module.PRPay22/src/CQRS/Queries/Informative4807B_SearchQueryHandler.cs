/*
 * Searches one company's 4807B informative forms through I4807BIndex and returns one page of them.
 * Handle checks and converts the company id and builds a query that waits for the index to catch
 * up and filters by company. It then adds optional filters chosen by the query's flags. Finally it
 * passes the query, its statistics and the paging model to InformativeUntrackedCollectionHelper,
 * which fills a new Informative4807B_SearchQueryResult.
 */
using System;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client.Document;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    //
    // Summary:
    //     Informative4807B_SearchQuery Query Handler .
    public class Informative4807B_SearchQueryHandler : QueryHandler<Informative4807B_SearchQuery, Informative4807B_SearchQueryResult>
    {
        /// <summary>
        /// Injected session used by every Handle call on this instance; the constructor changes its
        /// request limit, and that change also applies to any other code holding the same session.
        /// </summary>
        private readonly IDocumentSession _session;

        //
        // Initializes a new instance of the handler with the given document session,
        // allowing an unlimited number of requests per session.
        public Informative4807B_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }
       

        //
        // Summary:
        //     Handles the request to execute a Informative4807B_SearchQuery RalmeVia.CQRS.Queries.IQuery<L,R>.
        //
        // Parameters:
        //   query:
        //     The Informative4807B_SearchQuery query.
        //
        //
        // Returns:
        //     Result from RalmeVia.Module.PRPay22.CQRS.Queries.Informative4807B_SearchQueryResult
        //     query execution.
        public override Informative4807B_SearchQueryResult Handle(Informative4807B_SearchQuery query)
        {
            // Null and empty ids both throw here, before any request is made.
            if (string.IsNullOrEmpty(query.CompanyId)) { throw new ArgumentNullException(nameof(query.CompanyId)); }
            string companyId =_session.GetStringId<Company>(query.CompanyId);


            // Assigned through Statistics(out stats) below and handed to the helper together with
            // the query.
            RavenQueryStatistics stats;

            // WaitForNonStaleResultsAsOfNow makes the query wait until the index has processed
            // writes made before it ran, so recently saved forms are included. The last three If
            // calls add a document-type filter when FilterByEFileConfirmationId is set with a
            // blank number. For example, with the flag on, number "" and DocumentType Amended, the
            // result is forms whose confirmation number equals "" and whose type is Amended.
            var longQuery = _session.Query<Informative4807B, I4807BIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats)

            .If( !string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
            .If( query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType ))
            .If( query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber ))
            .If( query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null ))
            .If( query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
            .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Original, q => q.Where(x => x.DocumentType == DocumentType.Original))
            .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Amended, q => q.Where(x => x.DocumentType == DocumentType.Amended))
            .If(query.FilterByEFileConfirmationId && string.IsNullOrWhiteSpace(query.EFileConfirmationNumber) && query.DocumentType == DocumentType.Deleted, q => q.Where(x => x.DocumentType == DocumentType.Deleted))
            ;

            // The helper receives the session, untracked flag, paging model, query and statistics,
            // and fills the result object passed in; the as cast yields null rather than throwing
            // if another type comes back.
            return InformativeUntrackedCollectionHelper.GetCollection<Informative4807B>(
                _session, query.UntrackedCollection, query.PagingModel, longQuery, stats, new Informative4807B_SearchQueryResult())
                as Informative4807B_SearchQueryResult;
        }
    }
}
