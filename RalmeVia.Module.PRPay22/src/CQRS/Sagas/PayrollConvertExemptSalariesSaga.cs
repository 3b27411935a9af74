/*
 * Folds the Law324 informational amount into taxable wages on the company's payrolls for the
 * application's year. Payrolls of employees whose exempt code lacks "E" are skipped. Payrolls are
 * read in pages from the Payroll_Search index, changed in place and saved page by page. At the end
 * the handler waits for the indexes and returns how many payrolls changed.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas {
    public class PayrollConvertExemptSalariesSaga : ISaga {
        public string CompanyId { get; set; }
    }

    public class PayrollConvertExemptSalariesSagaHandler : SagaHandler<PayrollConvertExemptSalariesSaga, long> {
        private readonly IDocumentSession _session;

        public PayrollConvertExemptSalariesSagaHandler(IDocumentSession session) {
            _session = session;
            // The page loop loads employees and saves every page within this single session, so
            // the per-session request cap is lifted.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override long Handle(PayrollConvertExemptSalariesSaga saga) {

            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            var year = System.Convert.ToInt32(Bus.Query<Application>(new ApplicationQuery()).Year);

            const int pageSize = 1024;
            List<Payroll> payrolls;

            int i = 0, skip = 0;
            Raven.Client.RavenQueryStatistics stats;
            long total = 0;
            Dictionary<string, Employee> employees = new Dictionary<string, Employee>();
            do
            {
                // Skip adds the accumulated SkippedResults to the page offset so later pages line
                // up with the index. WaitForNonStaleResults makes each page reflect the previous
                // page's saves.
                payrolls = _session.Query<Payroll_Search.Result, Payroll_Search>().Customize(x => x.WaitForNonStaleResults()).Statistics(out stats).Where(x => x.CompanyId == companyId && x.PayDateYear == year).Skip(i * pageSize + skip).Take(pageSize).As<Payroll>().ToList();
                i++;
                skip += stats.SkippedResults;

                foreach (var pay in payrolls)
                {
                    if (!employees.ContainsKey(pay.EmployeeId))
                        employees.Add(pay.EmployeeId, _session.Load<Employee>(pay.EmployeeId));
                    var employee = employees[pay.EmployeeId];
                    if (employee != null)
                    {
                        // Only a non-null exempt code without E (in any case) skips the payroll; a
                        // missing code is treated as convertible.
                        if (employee.W2PR?.ExemptCode != null && !employee.W2PR.ExemptCode.ToUpper().Contains("E"))
                            continue;
                    }
                    if (pay.Informational.Law324 != 0.0M)
                    {
                        // Example: wages 500 with Law324 500 stays 500, while wages 300 with
                        // Law324 200 becomes 500.
                        pay.Taxable.Wages = pay.Taxable.Wages == pay.Informational.Law324
                            ? pay.Informational.Law324
                            : pay.Taxable.Wages + pay.Informational.Law324;
                        pay.Informational.Law324 = 0.0M;
                        total++;
                    }


                }
                // Saves each page before fetching the next one; the loop ends when a page returns
                // fewer than 1024 rows.
                _session.SaveChanges();
            }
            while (payrolls.Count == pageSize);

            Bus.Execute(new WaitForNonStaleIndexesSaga());

            return total;
        }
    }
}
