/*
 * Searches the stored 4807A informative forms of one company and returns one page of them along
 * with the index's match count. Informative4807A_SearchQuery holds the criteria and paging. The
 * handler turns them into a RavenDB query over I4807AIndex through the injected session. The
 * result holds the page plus the statistics captured while that query ran.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4807A_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByDocumentType { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public DocumentType DocumentType { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }

    public class Informative4807A_SearchQueryResult
    {
        public int Total { get; set; }
        public int Skipped { get; set; }
        public List<Informative4807A> Informative4807A { get; set; }
    }

    public class Informative4807A_SearchQueryHandler : QueryHandler<Informative4807A_SearchQuery, Informative4807A_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4807A_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Informative4807A_SearchQueryResult Handle(Informative4807A_SearchQuery query)
        {
            // A blank CompanyId is rejected here as well as a null one, before any database work
            // starts.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // The company filter below compares against the id that GetStringId returns, not
            // against the raw CompanyId passed in.
            string companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;

            // WaitForNonStaleResultsAsOfNow makes the query wait until the index has caught up
            // with writes made before it, so forms saved just before can still be found. Each If
            // pairs a flag from the query with an extra Where clause. stats is only filled once
            // the query executes.
            var allInformative = _session.Query<Informative4807A, I4807AIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(i480 => i480.CompanyId == companyId)
                .Statistics(out stats)
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationlNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0));

            // Object initializer assignments run in written order, so ToList executes the query
            // before stats is read for Total and Skipped. Pages count from 1: currentPage 3 with
            // pageSize 20 skips 40 and takes 20, and page 1 skips 0. PagingModel must not be null,
            // because it is dereferenced here.
            return new Informative4807A_SearchQueryResult
            {
                Informative4807A = allInformative
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize)
                .As<Informative4807A>()
                .ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };

        }
    }
}
