/*
 * Returns one page of a contractor's payments within a company from the Payment_Search index, with
 * a status code choosing the date window and the ordering. Handle checks the ids and the status,
 * loads the Application to build a DatesUtil for its year, and adds filters and sorts
 * conditionally through If. It then pages the query and reads the total count from the statistics
 * captured while the query ran. Status 1 is a special case that yields only the newest payment by
 * PayDate.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using simplyCQRS.Logging;
using Raven.Client;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Data;
using RalmeVia.Utils.Helpers;
using RalmeVia.Utils.Diagnostics;
using Raven.Client.Linq;


namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PaymentSearchQueryHandler: QueryHandler<PaymentSearchQuery, PaymentSearchQueryResult>
    {
        readonly IDocumentSession _session;

        public PaymentSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }
        public override PaymentSearchQueryResult Handle(PaymentSearchQuery query)
        {
            if (string.IsNullOrEmpty(query.ContractorId)) throw new ArgumentNullException("ContractorId");
            if (string.IsNullOrEmpty(query.CompanyId)) throw new ArgumentNullException("CompanyId");
            // Status must be 1 to 9: 2 keeps the last 30 days, 3 to 6 the DatesUtil quarter
            // ranges, 7 and 8 the current and previous year, and 9 passes without any date filter.
            if (query.PagingModel.status <= 0 || query.PagingModel.status > 9) throw new ArgumentException("Status out of range");

            RavenQueryStatistics stats;
            // The application year sets the quarter and year bounds, so statuses 3 to 8 depend on
            // Application.Year converting to an integer.
            var app = Bus.Query<Application>(new ApplicationQuery());
            var dt = new DatesUtil(Convert.ToInt32(app.Year));
            // WaitForNonStaleResultsAsOfNow makes the index include writes made up to this call
            // before it answers. The sort field comes from PagingModel.orderBy unless status is 1,
            // which always sorts by PayDate descending.
            var ret = _session.Query<Payment, Payment_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())                
                .Where(e => e.ContractorId == query.ContractorId)
                .Where(e => e.CompanyId == query.CompanyId)
                .If(query.PagingModel.status == 2, q => q.Where(x => x.PayDate >= DateTime.Today.AddDays(-30) && x.PayDate <= DateTime.Today))
                .If(query.PagingModel.status == 3, q => q.Where(x => x.PayDate >= dt.Q1Start() && x.PayDate <= dt.Q1End()))
                .If(query.PagingModel.status == 4, q => q.Where(x => x.PayDate >= dt.Q2Start() && x.PayDate <= dt.Q2End()))
                .If(query.PagingModel.status == 5, q => q.Where(x => x.PayDate >= dt.Q3Start() && x.PayDate <= dt.Q3End()))
                .If(query.PagingModel.status == 6, q => q.Where(x => x.PayDate >= dt.Q4Start() && x.PayDate <= dt.Q4End()))
                .If(query.PagingModel.status == 7, q => q.Where(x => x.PayDate.Year == dt.CurrentYear()))
                .If(query.PagingModel.status == 8, q => q.Where(x => x.PayDate.Year == dt.PreviousYear()))
                .Statistics(out stats)
                .If(query.PagingModel.desc && query.PagingModel.status != 1, q => q.OrderByDescending(query.PagingModel.orderBy))
                .If(!query.PagingModel.desc && query.PagingModel.status != 1, q => q.OrderBy(query.PagingModel.orderBy))
                .If(query.PagingModel.status == 1, q => q.OrderByDescending("PayDate"));

            // currentPage is 1-based: page 3 with pageSize 20 skips 40 and takes 20. stats is only
            // filled when ToList runs, and object initializers assign in order, so Payments must
            // stay before Total or TotalResults would be read too early.
            var result = new PaymentSearchQueryResult
            {
                Payments = ret
                            .Skip((query.PagingModel.currentPage - 1) * query.PagingModel.pageSize)
                            .Take(query.PagingModel.status == 1 ? 1 : query.PagingModel.pageSize)
                            .As<Payment>()
                            .ToList(),
                Total = (query.PagingModel.status == 1 ? 1 : stats.TotalResults)
            };
            
            return result;
        }
    }

    /// <summary>
    /// Total is the match count across all pages, or the fixed value 1 for status 1.
    /// </summary>
    public class PaymentSearchQueryResult
    {
        public IList<Payment> Payments { get; set; }
        public int Total { get; set; }
    }

}
