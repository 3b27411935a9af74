/*
 * Streams every payroll of a company whose pay date falls in a range, optionally only for given
 * employees. Each call opens its own session from the document store registered for the current
 * module. That session is disposed before the collected list is returned. The handler first waits
 * for the Payroll_Search index with a one-row query, then streams the filtered query.
 */
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByEmployeesIdByPayDateFromToQueryHandler : QueryHandler<PayrollsByEmployeesIdByPayDateFromToQuery, PayrollsByEmployeesIdByPayDateFromToQueryResult>
    {

        private IDocumentStore _store;

        public PayrollsByEmployeesIdByPayDateFromToQueryHandler(DocumentStoreCollection storeCollection)
        {
            // The store is resolved once, at construction, from the name in the current module
            // config.
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override PayrollsByEmployeesIdByPayDateFromToQueryResult Handle(PayrollsByEmployeesIdByPayDateFromToQuery query)
        {
            var rows = new List<Payroll>();

            using (var session = _store.OpenSession())
            {
                // CompanyId is converted to the full Company document id before filtering.
                string companyId = session.GetStringId<Company>(query.CompanyId);

                // A streamed query cannot wait for the index, so wait with a plain query first.
                session.Query<Payroll_Search.Result, Payroll_Search>()
                    .Customize(c => { c.WaitForNonStaleResultsAsOfNow(); })
                    .Take(1)
                    .ToList();

                // Both date bounds are inclusive; with no PayDateFrom only the upper bound
                // applies. An empty EmployeesId list skips the employee filter.
                var q = session.Query<Payroll_Search.Result, Payroll_Search>()
                    .If(query.PayDateFrom.HasValue, p => p.Where(x => x.PayDate >= query.PayDateFrom))
                    .Where(a => a.PayDate <= query.PayDateTo)
                    .Where(a => a.CompanyId == companyId)
                    .If(query.EmployeesId.Count > 0, p => p.Where(x => x.EmployeeId.In(query.EmployeesId)))
                    .As<Payroll>();

                // Documents are copied into rows while the session is open, so the list stays
                // usable after disposal.
                using (var enumerator = session.Advanced.Stream(q))
                {
                    while (enumerator.MoveNext())
                    {
                        rows.Add(enumerator.Current.Document);
                    }
                }
            }

            var result = new PayrollsByEmployeesIdByPayDateFromToQueryResult
            {
                Payrolls = rows
            };
            return result;
        }

    }
}
