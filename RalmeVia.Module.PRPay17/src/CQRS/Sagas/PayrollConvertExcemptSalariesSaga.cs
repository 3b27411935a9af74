/*
 * Folds the Law324 informational amount into taxable wages on the payrolls of one company in the
 * application year. Payrolls of employees whose W2PR exempt code is set and lacks an "E" are left
 * alone. Payrolls are read page by page through the Payroll_Search index, changed in the session
 * and saved after each page. The count of changed payrolls is returned.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollConvertExemptSalariesSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class PayrollConvertExemptSalariesSagaHandler : SagaHandler<PayrollConvertExemptSalariesSaga, long>
    {
        private readonly IDocumentSession _session;

        public PayrollConvertExemptSalariesSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the per-session request limit, because the handler issues a query, employee
            // loads and a SaveChanges for every page.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override long Handle(PayrollConvertExemptSalariesSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            var year = Convert.ToInt32(application.Year);
            int page = 0;
            int totalSkip = 0;

            long result = 0;

            const int pageSize = 1024;

            List<Payroll> payrolls;

            RavenQueryStatistics stats;
            // Caches employees by id, including null for ids that do not load, so each employee is
            // loaded at most once per run.
            var dicEmployees = new Dictionary<string, Employee>();

            do
            {
                payrolls = _session.Query<Payroll_Search.Result, Payroll_Search>()
                                   .Customize(x => x.WaitForNonStaleResults())
                                   .Statistics(out stats)
                                   .Where(x => x.CompanyId == companyId && x.PayDateYear == year)
                                   .Skip(page * pageSize + totalSkip)
                                   .Take(pageSize)
                                   .As<Payroll>()
                                   .ToList();

                ++page;
                // Adds the results the server skipped, so the next page's Skip offset moves past
                // them instead of returning rows again.
                totalSkip += stats.SkippedResults;

                foreach (var payroll in payrolls)
                {
                    if (!dicEmployees.ContainsKey(payroll.EmployeeId))
                    {
                        dicEmployees.Add(payroll.EmployeeId, _session.Load<Employee>(payroll.EmployeeId));
                    }

                    if (dicEmployees[payroll.EmployeeId] != null)
                    {
                        // Only a loaded employee with a non-null exempt code containing no "E"
                        // (any case) is skipped; a missing employee or a null code lets the
                        // payroll be converted.
                        if (dicEmployees[payroll.EmployeeId].W2PR?.ExemptCode != null && !dicEmployees[payroll.EmployeeId].W2PR.ExemptCode.ToUpper().Contains("E"))
                        {
                            continue;
                        }
                    }

                    if (payroll.Informational.Law324 != 0)
                    {
                        // If wages already equal the Law324 amount they are kept; otherwise the
                        // amount is added, so wages of 1000 with Law324 of 200 become 1200.
                        // Zeroing Law324 afterwards keeps a second run from adding it again.
                        payroll.Taxable.Wages = payroll.Taxable.Wages == payroll.Informational.Law324 ? payroll.Informational.Law324 : payroll.Taxable.Wages + payroll.Informational.Law324;
                        payroll.Informational.Law324 = 0;
                        result++;
                    }

                }

                _session.SaveChanges();
            } while (payrolls.Count == pageSize);


            Bus.Execute(new WaitForNonStaleIndexesSaga());

            return result;
        }
    }
}
