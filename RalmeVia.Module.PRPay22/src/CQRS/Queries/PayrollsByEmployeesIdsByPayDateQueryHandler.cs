/*
 * Streams a company's payrolls paid up to PayDateTo, optionally from PayDateFrom and only for
 * listed employees. Each call uses a session opened from the current module's document store and
 * disposed before returning. The company id is expanded to the full Company id. The wait for
 * non-stale results is set on the same query that is streamed.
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
    public class PayrollsByEmployeesIdsByPayDateQueryHandler: QueryHandler<PayrollsByEmployeesIdsByPayDateQuery, PayrollsByEmployeesIdsByPayDateQueryResult>
    {

        private IDocumentStore _store;

        public PayrollsByEmployeesIdsByPayDateQueryHandler(DocumentStoreCollection storeCollection)
        {
            // The store is looked up once, at construction, by the current module's name.
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override PayrollsByEmployeesIdsByPayDateQueryResult Handle(PayrollsByEmployeesIdsByPayDateQuery query)
        {
            var rows = new List<Payroll>();

            using (var session = _store.OpenSession())
            {
                string companyId = session.GetStringId<Company>(query.CompanyId);

                // Date bounds are inclusive. An empty EmployeesIds list drops the employee filter,
                // so every employee's payrolls in the range are returned.
                var q = session.Query<Payroll_Search.Result, Payroll_Search>()
                    .Customize(c => { c.WaitForNonStaleResultsAsOfNow(); })
                    .If(query.PayDateFrom.HasValue, p => p.Where(x => x.PayDate >= query.PayDateFrom))
                    .Where(a => a.PayDate <= query.PayDateTo)
                    .Where(a => a.CompanyId == companyId)
                    .If(query.EmployeesIds.Count > 0, p => p.Where(x => x.EmployeeId.In(query.EmployeesIds)))
                    .As<Payroll>();

                // Each streamed document is copied into rows before the session closes.
                using (var enumerator = session.Advanced.Stream(q))
                {
                    while (enumerator.MoveNext())
                    {
                        rows.Add(enumerator.Current.Document);
                    }
                }
            }

            var result = new PayrollsByEmployeesIdsByPayDateQueryResult
            {
                Payrolls = rows
            };
            return result;
        }

    }
}
