/*
 * Searches the 4807D informative records of one company in RavenDB and returns one page of them
 * with hit counts. The handler checks and normalizes the company id. It then opens a query on
 * I4807DIndex that waits for the index to catch up and captures statistics. Optional filters from
 * the query object are layered onto that query, and the result is paged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4807D_SearchQueryHandler : simplyCQRS.Query.QueryHandler<Informative4807D_SearchQuery, Informative4807D_SearchQueryResult>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public Informative4807D_SearchQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override Informative4807D_SearchQueryResult Handle(Informative4807D_SearchQuery query)
        {
            if (string.IsNullOrEmpty(query.CompanyId)) throw new ArgumentNullException("CompanyId");
            // GetStringId turns the incoming id into the stored Company document id, which is the
            // value the index compares CompanyId against.
            var companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);

            Raven.Client.RavenQueryStatistics stats;
            // WaitForNonStaleResultsAsOfNow makes the read wait until the index has processed
            // every write made up to this moment, so forms saved just before the search are found.
            var baseQuery = _session.Query<Informative4807D, I4807DIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats);

            var informativeSearchQuery = baseQuery
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber,
                    q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0));

            // currentPage counts from 1, so page 3 with a pageSize of 20 skips 40 forms and takes
            // the next 20. stats is filled only when ToList runs the query, so Total and Skipped
            // are read after it in this initializer.
            return new Informative4807D_SearchQueryResult
            {
                Informative4807D = informativeSearchQuery
                    .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                    .Take(query.PagingModel.pageSize)
                    .As<Informative4807D>().ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };
        }
    }

    public class Informative4807D_SearchQueryResult
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807D> Informative4807D { get; set; }
    }
}
