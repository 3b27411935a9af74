/*
 * Loads every payroll of a company, optionally limited to one pay year, by streaming results from
 * the Payroll_Search index into a list. The numeric company id is first converted with
 * GetStringId<Company>. A counting query then waits for the index to catch up. After that a second
 * query, which does not wait, is streamed through GetCollection.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByCompanyIdQueryHandler : QueryHandler<PayrollsByCompanyIdQuery, PayrollsByCompanyIdQueryResult>
    {

        private IDocumentSession _session;

        public PayrollsByCompanyIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PayrollsByCompanyIdQueryResult Handle(PayrollsByCompanyIdQuery query)
        {
            string companyId = _session.GetStringId<Company>(query.CompanyId);

            // The Count result is discarded. The call only blocks until the index reflects writes
            // made up to now, so the streamed query below sees them.
            _session.Query<Payroll_Search.Result, Payroll_Search>()
                .Customize(c => { c.WaitForNonStaleResultsAsOfNow(); })
                .Where(a => a.CompanyId == companyId)
                .Count();
            // Year is optional; with no value, payrolls from all years are returned.
            var q = _session.Query<Payroll_Search.Result, Payroll_Search>()
                .Where(a => a.CompanyId == companyId)
                .If(query.Year.HasValue, p => p.Where(x => x.PayDateYear == query.Year))
                .As<Payroll>();

            var result = new PayrollsByCompanyIdQueryResult
            {
                Payrolls = GetCollection(q)
            };
            return result;
        }

        /// <summary>
        /// Drains a streamed query into a list, reading every match rather than one page. The using
        /// block disposes the stream once it ends.
        /// </summary>
        private List<Payroll> GetCollection(IQueryable<Payroll> q)
        {
            var payrolls = new List<Payroll>();
            using (var enumerator = _session.Advanced.Stream(q))
            {
                while (enumerator.MoveNext())
                {
                    // Current.Document is the stored Payroll, not the index row.
                    payrolls.Add(enumerator.Current.Document);
                }
            }
            return payrolls;
        }

    }
}
