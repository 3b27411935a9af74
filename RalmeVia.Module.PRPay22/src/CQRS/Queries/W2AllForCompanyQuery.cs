/*
 * Collects every W2 for a company, with an optional filter on whether an e-file confirmation
 * number is present and one of several sort orders. The handler resolves the company id and then
 * reads W2Index page by page, projecting each page to W2 and appending it to one list. Each page
 * waits for non-stale index results. The ShowOptions and SortOptions values select which Where,
 * OrderBy and ThenBy clauses are chained in through the If calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Abstractions.Extensions;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class W2AllForCompanyQuery : IQuery
	{
		public String CompanyId { get; set; }
		public W2ShowOptions ShowOptions { get; set; }
		public W2SortOptions SortOptions { get; set; }
	}

	public class W2AllForCompanyQueryHandler : QueryHandler<W2AllForCompanyQuery, List<W2>>
	{
		private readonly IDocumentSession _session;

		public W2AllForCompanyQueryHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override List<W2> Handle(W2AllForCompanyQuery query)
		{
			// A null or empty company id fails fast with ArgumentNullException instead of running
			// an unscoped query.
			if (string.IsNullOrEmpty(query.CompanyId))
				throw new ArgumentNullException("CompanyId");

			var companyId = _session.GetStringId<Company>(query.CompanyId);

            var list = new List<W2>();
            List<W2> batch;
            RavenQueryStatistics queryStats;
            // processed accumulates the skipped-result counts reported by the server, so later
            // pages start further along. For example, if the first page reports 3 skipped results,
            // the second page skips 1024 + 3 = 1027.
            int page = 0, processed = 0, pageSize = 1024;
            do {
                // Statistics(out queryStats) is filled in when ToList runs, so queryStats holds
                // this page's numbers by the time it is read below.
                batch = _session.Query<W2Index.Result, W2Index>()
				.Customize(x => x.WaitForNonStaleResults())
				.Where(x => x.CompanyId == companyId)
			  .If(query.ShowOptions == W2ShowOptions.Printed, 
			  q => q.Where(x=>x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
              .If(query.ShowOptions == W2ShowOptions.NotPrinted,
              q => q.Where(x => x.EFileConfirmationNumber == null || x.EFileConfirmationNumber == ""))
                  .Statistics(out queryStats)
			  .If(query.SortOptions == W2SortOptions.Name,
              q => q.OrderBy(x => x.Data_EmployeeLastName))
			  .If(query.SortOptions == W2SortOptions.Name,
              q => q.ThenBy(x => x.Data_EmployeeFirstName))
			  .If(query.SortOptions == W2SortOptions.SSN,
              q => q.OrderBy(x => x.Data_EmployeeSocialSecurity))
			  .If(query.SortOptions == W2SortOptions.SerialNumber,
              q => q.OrderBy(x => x.SerialNumber))
			  .If(query.SortOptions == W2SortOptions.EmployeeNumber,
              q => q.OrderBy(x => x.Data_EmployeeNumber))
			  .If(query.SortOptions == W2SortOptions.LocationAndLastName,
              q => q.OrderBy(x => x.Data_EmployeeLocation))
			  .If(query.SortOptions == W2SortOptions.LocationAndLastName,
              q => q.ThenBy(x => x.Data_EmployeeLastName))
			  .If(query.SortOptions == W2SortOptions.LocationAndLastName,
              q => q.ThenBy(x => x.Data_EmployeeFirstName))
			  .If(query.SortOptions == W2SortOptions.LocationAndSSN,
              q => q.OrderBy(x => x.Data_EmployeeLocation))
			  .If(query.SortOptions == W2SortOptions.LocationAndSSN,
              q => q.ThenBy(x => x.Data_EmployeeSocialSecurity))
			  .If(query.SortOptions == W2SortOptions.LocationAndEmployeeNumber,
              q => q.OrderBy(x => x.Data_EmployeeLocation))
			  .If(query.SortOptions == W2SortOptions.LocationAndEmployeeNumber,
              q => q.ThenBy(x => x.Data_EmployeeNumber))

                .Skip(page * pageSize + processed)
                .Take(pageSize)
                .As<W2>()
                .ToList();
            list.AddRange(batch);
            page++;
            // The loop repeats only while a page comes back completely full. The literal 1024 in
            // the condition must match pageSize. With exactly 1024 matches, one extra query
            // returns an empty page, and that ends the loop.
            processed += queryStats.SkippedResults;
            } while (batch.Count == 1024);
            return list;
		}
	}
}
