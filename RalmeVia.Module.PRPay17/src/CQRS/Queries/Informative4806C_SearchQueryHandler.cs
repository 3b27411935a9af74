/*
 * Runs a paged search over Informative4806C documents through the I4806CIndex index for one
 * company. Handle rejects a missing company id, builds a RavenDB query whose optional filters are
 * chained in only for the switches set on the query, then executes one page and returns it
 * alongside Raven's match statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4806C_SearchQueryHandler : QueryHandler<
        Informative4806C_SearchQuery,
        Informative4806C_SearchQueryResult
    >
    {
        private readonly IDocumentSession _session;

        public Informative4806C_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Informative4806C_SearchQueryResult Handle(Informative4806C_SearchQuery query)
        {
            // No query runs without a company id; null or empty throws here.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // The company id is turned into its stored form through GetStringId<Company>; the
            // contractor id is used unchanged.
            string companyId = _session.GetStringId<Company>(query.CompanyId);

            // Stays unfilled until ToList executes the query below.
            RavenQueryStatistics _stats;

            // Raven waits for the index to catch up with writes up to now before answering. Every
            // enabled filter narrows the result further (AND), so the serial-number switch keeps
            // only forms whose SerialNumber is above zero.
            var ravenQuery = _session.Query<Informative4806C, I4806CIndex>()
                    .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                        .Where(i480 => i480.CompanyId == companyId)
                    .Statistics(out _stats)
                    .If(!string.IsNullOrWhiteSpace(query.ContractorId),
                        q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                    .If(query.FilterByDocumentType,
                        q => q.Where(x => x.DocumentType == query.DocumentType))
                    .If(query.FilterByEFileConfirmationId,
                        q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                    .If(query.OnlyFormsWithoutEFileConfirmationlNumber, 
                        q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                    .If(query.OnlyFormsWithSerialNumber,
                        q => q.Where(x => x.SerialNumber > 0));

            // Total and Skipped are assigned after the list, and initializers run in order, so
            // _stats has been filled by then. With currentPage 1 and pageSize 25 the skip is 0 and
            // the first 25 matches return.
            return new Informative4806C_SearchQueryResult
            {
                Informative4806C = ravenQuery
                    .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                    .Take(query.PagingModel.pageSize)
                    .As<Informative4806C>()
                    .ToList(),
                Total = _stats.TotalResults,
                Skipped = _stats.SkippedResults
            };
        }
    }

    /// <summary>
    /// Total counts every match before paging; Skipped is Raven's SkippedResults value.
    /// </summary>
    public class Informative4806C_SearchQueryResult
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4806C> Informative4806C { get; set; }
    }
}
