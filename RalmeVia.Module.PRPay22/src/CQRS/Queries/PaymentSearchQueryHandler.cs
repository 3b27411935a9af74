/*
 * Returns one page of a contractor's payments for one company, leaving out the I480_6AB
 * informative type, with the period and sort order chosen by the paging model's status code.
 * Handle first checks the query and reads the application year to build a DatesUtil for the
 * quarter and year bounds. It then builds a Payment_Search query, orders it, pages it and returns
 * the page together with a total. Status 1 works differently: it ignores the requested order and
 * returns only the payment with the latest PayDate, with a total of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Raven.Client.Linq;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Abstractions.Data;
using Raven.Abstractions.Indexing;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Utils.Helpers;




namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	/// <summary>
	/// Total counts every match before paging, so it can be larger than Payments.Count.
	/// </summary>
	public class PaymentSearchQueryResult
	{
		public IList<Payment> Payments { get; set; }
		public int Total { get; set; }
	}

	public class PaymentSearchQueryHandler: QueryHandler<PaymentSearchQuery, PaymentSearchQueryResult>
	{
		readonly IDocumentSession _session;
	    public PaymentSearchQueryHandler(IDocumentSession session)
        {
			_session = session;
        }

	    public override PaymentSearchQueryResult Handle(PaymentSearchQuery query)
		{
		    // Empty strings are rejected like null, since both ids become required equality
		    // filters below.
		    if (String.IsNullOrEmpty(query.ContractorId))
		        throw new ArgumentNullException("ContractorId");
			if (String.IsNullOrEmpty(query.CompanyId))
			    throw new ArgumentNullException("CompanyId");
		    // Codes 1 to 9 are accepted: 2 is the last 30 days up to today, 3 to 6 are the
		    // quarters, 7 and 8 are the current and previous year, and 1 and 9 add no date filter.
		    if (query.PagingModel.status <= 0 || query.PagingModel.status > 9)
		        throw new ArgumentException("Status out of range");
		    
            RavenQueryStatistics stats;
            
            var app = Bus.Query<Application>(new ApplicationQuery());
            // The ranges for statuses 3 to 8 come from DatesUtil, built on the application's Year.
            var datesUtil = new DatesUtil(Convert.ToInt32(app.Year));

            // Waiting for results that are non-stale as of now lets payments saved just before
            // this call appear in the index results.
            IQueryable<Payment> payments = _session
			    .Query<Payment, Payment_Search>()
			    .Customize(c=>c.WaitForNonStaleResultsAsOfNow())
                .Where(q => q.ContractorId == query.ContractorId
						&& q.CompanyId == query.CompanyId
						&& q.InformativeTypeId != InformativeType.I480_6AB)
                .If(query.PagingModel.status == 2 ,
                    q => q.Where(x => x.PayDate >= DateTime.Today.AddDays(-30) && x.PayDate <= DateTime.Today))
				.If(query.PagingModel.status == 3 ,
                    q => q.Where(x => x.PayDate >= datesUtil.Q1Start() && x.PayDate <= datesUtil.Q1End()))
				.If(query.PagingModel.status == 4 ,
                    q => q.Where(x => x.PayDate >= datesUtil.Q2Start() && x.PayDate <= datesUtil.Q2End()))
				.If(query.PagingModel.status == 5 ,
                    q => q.Where(x => x.PayDate >= datesUtil.Q3Start() && x.PayDate <= datesUtil.Q3End()))
				.If(query.PagingModel.status == 6 ,
                    q => q.Where(x => x.PayDate >= datesUtil.Q4Start() && x.PayDate <= datesUtil.Q4End()))
				.If(query.PagingModel.status == 7 ,
                    q => q.Where(x => x.PayDate.Year == datesUtil.CurrentYear()))
				.If(query.PagingModel.status == 8,
                    q => q.Where(x => x.PayDate.Year == datesUtil.PreviousYear()))
                .Statistics(out stats);

            // orderBy is a field name given as a string; status 1 replaces it with PayDate
            // descending.
            var ordered = payments
                .If(query.PagingModel.desc && query.PagingModel.status != 1, 
                            q => q.OrderByDescending(query.PagingModel.orderBy))
                .If(!query.PagingModel.desc && query.PagingModel.status != 1, 
                            q => q.OrderBy(query.PagingModel.orderBy))
                .If(query.PagingModel.status == 1,
                            q => q.OrderByDescending("PayDate"));

		    // currentPage starts at 1, so page 3 with a pageSize of 20 skips 40 results.
		    var skip = (query.PagingModel.currentPage - 1)*query.PagingModel.pageSize;
		    
		    // The statistics are filled only when ToList runs the query, so Total must be assigned
		    // after Payments.
		    var result = new PaymentSearchQueryResult
		                  {
                              Payments = ordered
                                          .Skip(skip)
                                          .Take(query.PagingModel.status == 1 ? 1 : query.PagingModel.pageSize)
                                          .As<Payment>()
                                          .ToList(), 
                              Total = query.PagingModel.status == 1 ? 1 : stats.TotalResults
                          };

			return result;
		}
	}
}
