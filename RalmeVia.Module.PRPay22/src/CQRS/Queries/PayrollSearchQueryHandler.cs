/*
 * Returns one page of an employee's payrolls in a company from the Payroll_Search index, plus a
 * total for the pager. PagingModel.status picks the date filter. Status 1 gives the single latest
 * payroll by PayDate, 2 the last 30 days, and 3 to 6 the four quarters. Statuses 7 and 8 select
 * the current and previous year as computed by DatesUtil from the Application year. Status 9
 * passes validation but adds no date filter. Filtering comes first, then statistics, ordering and
 * paging.
 */
using NLog;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;
using System;
using System.Linq;
using RalmeVia.Utils;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollSearchQueryHandler : QueryHandler<PayrollSearchQuery, PayrollSearchQueryResult>
    {

        private IDocumentSession _session;

        public PayrollSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Raises the per-session request limit on the injected session to int.MaxValue, so the
            // client's request-count guard does not stop later calls on it.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override PayrollSearchQueryResult Handle(PayrollSearchQuery query)
        {

            // Both ids are required; null or empty raises ArgumentNullException naming the missing
            // property.
            if (string.IsNullOrEmpty(query.EmployeeId))
            {
                throw new ArgumentNullException("EmployeeId");
            }

            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            // Paging
            if (query.PagingModel.status <= 0 || query.PagingModel.status > 9)
            {
                // Only status values 1 through 9 are accepted; 0, negatives and 10 or more are
                // rejected.
                throw new ArgumentException("Status out of range");
            }
            // The quarter and year bounds come from the application year. For example, status 3
            // keeps pay dates between dateUtil.Q1Start() and Q1End() for that year.
            var app= Bus.Query<Application>(new ApplicationQuery());
            var dateUtil = new DatesUtil(Convert.ToInt32(app.Year));
            RavenQueryStatistics stats;
            // Each If step adds its clause when its flag is true, so at most one date filter
            // applies. Status 2 is measured from DateTime.Today at run time: on 31 March it keeps
            // pay dates from 1 March to 31 March. Status 1 always sorts by PayDate descending and
            // ignores orderBy and desc. Other statuses sort by the orderBy field name. Pages are
            // 1-based: page 3 with pageSize 20 skips 40 rows.
            var payrolls = _session.Query<Payroll_Search.Result, Payroll_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(e => e.EmployeeId == query.EmployeeId)
                .Where(e => e.CompanyId == query.CompanyId)
                .If(query.PagingModel.status == 2, 
                        q => q.Where(x => x.PayDate >= DateTime.Today.AddDays(-30)  && x.PayDate <= DateTime.Today))
                .If(query.PagingModel.status == 3,
                        q => q.Where(x => x.PayDate >= dateUtil.Q1Start() && x.PayDate <= dateUtil.Q1End()))
                .If(query.PagingModel.status == 4,
                        q => q.Where(x => x.PayDate >= dateUtil.Q2Start() && x.PayDate <= dateUtil.Q2End()))
                .If(query.PagingModel.status == 5,
                        q => q.Where(x => x.PayDate >= dateUtil.Q3Start() && x.PayDate <= dateUtil.Q3End()))
                .If(query.PagingModel.status == 6,
                        q => q.Where(x => x.PayDate >= dateUtil.Q4Start() && x.PayDate <= dateUtil.Q4End()))
                .If(query.PagingModel.status == 7,
                        q => q.Where(x => x.PayDateYear == dateUtil.CurrentYear()))
                .If(query.PagingModel.status == 8,
                        q => q.Where(x => x.PayDateYear == dateUtil.PreviousYear()))
                .Statistics(out stats)
                .If(query.PagingModel.desc && query.PagingModel.status != 1,
                        q => q.OrderByDescending(query.PagingModel.orderBy))
                .If(!query.PagingModel.desc && query.PagingModel.status != 1 ,
                        q => q.OrderBy(query.PagingModel.orderBy))
                .If(query.PagingModel.status == 1,
                    q => q.OrderByDescending("PayDate"))                        
                .Skip((query.PagingModel.currentPage- 1) * query.PagingModel.pageSize)
                .Take(query.PagingModel.status == 1 ? 1 : query.PagingModel.pageSize)   //show only one to avoid large memory usage
                .As<Payroll>(); 

            // ToList runs the query and fills stats. Total is fixed at 1 for status 1, matching
            // the single row taken; otherwise it is the index's match count across all pages.
            var result = new PayrollSearchQueryResult
            {
                Payrolls = payrolls.ToList(),                
                Total= query.PagingModel.status== 1 ? 1: stats.TotalResults
            };
            return result;
        }
    }
}
