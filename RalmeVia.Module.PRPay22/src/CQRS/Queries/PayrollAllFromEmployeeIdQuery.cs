/*
 * Gathers the Payroll documents of one employee. Handle queries the Payroll_Search index by
 * EmployeeId after waiting for writes up to now. It reinterprets the results as Payroll documents
 * with As and passes the query to GetCollection, which streams it into a list so the count is not
 * limited to a single result page.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollAllFromEmployeeIdQuery : IQuery
    {
        public string EmployeeId { get; set; }
    }

    public class PayrollAllFromEmployeeIdQueryHandler: QueryHandler<PayrollAllFromEmployeeIdQuery, PayrollAllFromEmployeeIdQueryResult>
    {
        IDocumentSession _session;

        public PayrollAllFromEmployeeIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PayrollAllFromEmployeeIdQueryResult Handle(PayrollAllFromEmployeeIdQuery query)
        {            
            var result = new PayrollAllFromEmployeeIdQueryResult();
            var indexResults = _session.Query<Payroll_Search.Result, Payroll_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(x => x.EmployeeId == query.EmployeeId);
                    
            // As only changes the result type: the filter still runs against the index fields, and
            // the stored Payroll documents come back.
            var payrolls = indexResults.As<Payroll>();
            result.Payrolls = GetCollection(payrolls);
            return result;
        }

        /// <summary>
        /// Drains the streamed query into a new list. No matches yields an empty list, never null.
        /// </summary>
        List<Payroll> GetCollection(IQueryable<Payroll> q)
        {
            var ret = new List<Payroll>();            
            using (var enumerator = _session.Advanced.Stream(q))
            {
                while (enumerator.MoveNext())
                {
                    ret.Add(enumerator.Current.Document);
                }
            }
            return ret;
        }
    }

    public class PayrollAllFromEmployeeIdQueryResult
    {
        public List<Payroll> Payrolls { get; set; }
    }
}
