/*
 * Searches 4806A informatives for one company and returns one page of results with counts.
 * Informative4806A_SearchQuery carries the company, an optional contractor, validation filter
 * flags with their values, and paging. The handler checks CompanyId and converts it with
 * GetStringId. It queries I4806AIndex, waiting for non-stale results, and chains each optional
 * filter with its flag. It returns the requested page with the total and skipped counts from the
 * query statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client.Document;
using simplyCQRS.Query;
using Raven.Client.Linq;
using Raven.Client;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4806A_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        //Filtros de validacion
        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public bool FilterByDocumentType { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }

    public class Informative4806A_SearchQueryHandler : QueryHandler<Informative4806A_SearchQuery, Informative4806A_SearchQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4806A_SearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }


        public override Informative4806A_SearchQueryResult Handle(Informative4806A_SearchQuery query)
        {
            // A null or empty CompanyId throws instead of running an unscoped query.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;
            IRavenQueryable<Informative4806A> queryable = _session
                .Query<Informative4806A, I4806AIndex>()
                .Where(i480 => i480.CompanyId == companyId)
                .Customize(c =>
                {
                    // Waits until the index has caught up with writes made before this query, so
                    // recently saved forms appear in the results.
                    c.WaitForNonStaleResultsAsOfNow();
                })
                .Statistics(out stats)
                .If(!string.IsNullOrWhiteSpace(query.ContractorId), q => q.Where(i480 => i480.Contractor.Id == query.ContractorId))
                .If(query.FilterByDocumentType, q => q.Where(x => x.DocumentType == query.DocumentType))
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithoutEFileConfirmationNumber, q => q.Where(x => x.EFileConfirmationNumber == string.Empty || x.EFileConfirmationNumber == null))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                ;

            return new Informative4806A_SearchQueryResult
            {
                Informative4806A =
                   queryable
                    .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                    .Take(query.PagingModel.pageSize)
                    .As<Informative4806A>()
                    .ToList(),
                Total = stats.TotalResults,
                Skipped = stats.SkippedResults
            };
        }
    }

    public class Informative4806A_SearchQueryResult
    {
        public int Total { get; set; }

        public int Skipped { get; set; }

        public List<Informative4806A> Informative4806A { get; set; }
    }
}
