/*
 * Pages through one company's W2C forms in the W2CIndex. Handle rejects a missing company id and
 * fills blank status and sort settings with All and Name. It then parses both settings into enums
 * and builds one RavenDB query with filters, ordering and paging. Total and skipped counts are
 * read from the query statistics into the result.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CSearchWithoutReducerQueryHandler : QueryHandler<W2CSearchWithoutReducerQuery, W2CSearchWithoutReducerQueryResult>
    {
        private readonly IDocumentSession _session;

        public W2CSearchWithoutReducerQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override W2CSearchWithoutReducerQueryResult Handle(W2CSearchWithoutReducerQuery query)
        {
            // An empty company id is rejected just like a null one, before any query runs.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = _session.GetStringId<Company>(query.CompanyId);

            // The defaults are written back into the caller's PagingModel, so the caller can see
            // which status and sort were actually used.
            if (string.IsNullOrWhiteSpace(query.PagingModel.status))
            {
                query.PagingModel.status = W2ShowOptions.All.ToString();
            }

            if (string.IsNullOrWhiteSpace(query.PagingModel.orderBy))
            {
                query.PagingModel.orderBy = W2SortOptions.Name.ToString();
            }

            RavenQueryStatistics queryStats;
            // Enum.Parse is case-sensitive here and throws on any text that names no option, so an
            // unknown status or sort fails the whole request.
            W2ShowOptions showOption = (W2ShowOptions)Enum.Parse(typeof(W2ShowOptions), query.PagingModel.status);
            W2SortOptions sort = (W2SortOptions)Enum.Parse(typeof(W2SortOptions), query.PagingModel.orderBy);

            var results = _session.Query<W2CIndex.Result, W2CIndex>()
                .Statistics(out queryStats)
                .Customize(c =>
                {
                    // Blocks until the index has processed writes made before this call, so forms
                    // saved just now are included.
                    c.WaitForNonStaleResultsAsOfNow();
                })
                .Where(w2 => w2.CompanyId == companyId)
                .If(query.FilterByEFileConfirmationId, q => q.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber))
                .If(query.OnlyFormsWithSerialNumber, q => q.Where(x => x.SerialNumber > 0))
                .If(showOption == W2ShowOptions.Printed, q => q.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                .If(showOption == W2ShowOptions.NotPrinted, q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                .If(sort == W2SortOptions.Name, q => q.OrderBy(x => x.Data_OriginalEmployeeLastName))
                .If(sort == W2SortOptions.Name, q => q.ThenBy(x => x.Data_OriginalEmployeeFirstName))
                .If(sort == W2SortOptions.SSN, q => q.OrderBy(x => x.Data_OriginalEmployeeSocialSecurity))
                .If(sort == W2SortOptions.SerialNumber, q => q.OrderBy(x => x.SerialNumber))
                .If(sort == W2SortOptions.EmployeeNumber, q => q.OrderBy(x => x.Data_EmployeeNumber))
                .If(sort == W2SortOptions.LocationAndLastName, q => q.OrderBy(x => x.Data_EmployeeLocation))
                .If(sort == W2SortOptions.LocationAndLastName, q => q.ThenBy(x => x.Data_OriginalEmployeeLastName))
                .If(sort == W2SortOptions.LocationAndLastName, q => q.ThenBy(x => x.Data_OriginalEmployeeFirstName))
                .If(sort == W2SortOptions.LocationAndSSN, q => q.OrderBy(x => x.Data_EmployeeLocation))
                .If(sort == W2SortOptions.LocationAndSSN, q => q.ThenBy(x => x.Data_OriginalEmployeeSocialSecurity))
                .If(sort == W2SortOptions.LocationAndEmployeeNumber, q => q.OrderBy(x => x.Data_EmployeeLocation))
                .If(sort == W2SortOptions.LocationAndEmployeeNumber, q => q.ThenBy(x => x.Data_EmployeeNumber))
                .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.pageSize)
                .As<W2C>()
                .ToList();

            // Total comes from the query statistics, so it counts every matching form, not just
            // this page.
            return new W2CSearchWithoutReducerQueryResult()
            {
                W2Cs = results,
                Total = queryStats.TotalResults,
                Skipped = queryStats.SkippedResults,
            };
        }
    }

    public class W2CSearchWithoutReducerQueryResult
    {
        public IList<W2C> W2Cs { get; set; }

        public int Total { get; set; }

        public int Skipped { get; set; }
    }
}
