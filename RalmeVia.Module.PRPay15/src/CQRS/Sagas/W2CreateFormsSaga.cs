/*
 * Rebuilds a company's W2 documents for the application year from summed payroll results. Handle
 * checks that the company has employees and waits for indexes. It then deletes the company's W2s
 * that have an empty confirmation number and reads the W2s that remain, so that their employees
 * are skipped. It pages through PayrollYearSummationReducer results 1024 at a time and maps each
 * row into a Payroll. Each Payroll goes through the PayrollHelper adjustments, and a W2 built from
 * it is bulk-inserted while progress values are logged to the W2 hub. CalculateProgress turns the
 * paging position into a percentage, and MapFromJObject turns raw employee JSON into an Employee.
 */
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Reducers;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Utils.Extensions;
using System;
using Raven.Abstractions.Data;
using Raven.Abstractions.Linq;
using Raven.Client.Document;
using Raven.Imports.Newtonsoft.Json;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class W2CreateFormsSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2CreateFormsSagaHandler : SagaHandler<W2CreateFormsSaga>
    {
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;

        public W2CreateFormsSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            // Removes the per-session request cap, since the paging loop loads one employee per
            // row.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _logger = logger;
        }

        public override void Handle(W2CreateFormsSaga saga)
        {
            var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = saga.CompanyId.ToNumericId()
                });

            var application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("1", HubType.W2);

            var numberOfEmployees = _session
                .Query<Employee>()
                .Count(x => x.CompanyId == company.Id);

            // Having no employees stops the saga with a message key before any W2 is deleted.
            if (numberOfEmployees == 0)
            {
                throw new Exception("UI_W2_Main_NoEmployeesError");
            }

            // Waiting first lets the delete below work against an up-to-date W2Index.
            Bus.Execute(new WaitForNonStaleIndexesSaga {DocumentStore = _session.Advanced.DocumentStore});
            _logger.Info("2", HubType.W2);

            // Removes only the company's W2s whose confirmation number is empty. WaitForCompletion
            // blocks until the delete finishes, so the query below sees just the W2s that remain.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex("W2Index",
                new IndexQuery
                {
                    Query = $"CompanyId:{company.Id} AND EFileConfirmationNumber:[[EMPTY_STRING]]"
                }, false).WaitForCompletion();
            _logger.Info("3", HubType.W2);

            // Employees that still have a W2 in this list are skipped in the loop, so they get no
            // new one.
            var existingW2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery
            {
                CompanyId = company.Id
            });

            _logger.Info("5", HubType.W2);

            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {
                // skipped accumulates Raven's SkippedResults so that the next Skip offset allows
                // for results the server dropped from earlier pages.
                int page = 0, j=0, skipped = 0, year = Convert.ToInt32(application.Year);

                List< PayrollYearSummationReducer.Result > row;

                int progress = 0;

                do
                {
                    RavenQueryStatistics stats;
                    // WaitForNonStaleResultsAsOfNow lets the reducer index catch up with earlier
                    // writes. Include brings each row's Employee into the session with the query,
                    // so the Loads below can be served from the session.
                    row = _session.Query<PayrollYearSummationReducer.Result, PayrollYearSummationReducer>()
                        .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                        .Include<PayrollYearSummationReducer.Result, Employee>(i => i.EmployeeId)
                        .Where(x => x.CompanyId == company.Id && x.Year == year)
                        .Statistics(out stats)
                        .Skip(page*1024 + skipped).Take(1024).ToList();

                    // j restarts at 1 on every page and is only incremented for stored W2s, so
                    // rows skipped for an existing W2 do not advance progress.
                    j = 1;
                    foreach (var result in row)
                    {
                        if (!existingW2s.Any(x => x.Data.EmployeeId == result.EmployeeId))
                        {
                            Employee employee;
                            // Loading as object yields a dynamic JSON document when Raven returns
                            // one, which MapFromJObject deserializes; otherwise a typed Load is
                            // used.
                            var dynamicJson = _session.Load<object>(result.EmployeeId) as IDynamicJsonObject;
                            if (dynamicJson == null)
                            {
                                employee = _session.Load<Employee>(result.EmployeeId);
                            }
                            else
                            {
                                employee = MapFromJObject(dynamicJson.Inner, result.EmployeeId);
                                employee.Id = result.EmployeeId;
                            }

                            var payroll = AutoMapper.Mapper.Map<PayrollYearSummationReducer.Result, Payroll>(result);

                            payroll.Informational = AutoMapper.Mapper.Map<PayrollYearSummationReducer.Result, PayrollInformational>(result);
                            payroll.Taxable = AutoMapper.Mapper.Map<PayrollYearSummationReducer.Result, PayrollTaxable>(result);
                            payroll.NonTaxable = AutoMapper.Mapper.Map<PayrollYearSummationReducer.Result, PayrollNonTaxable>(result);
                            payroll.Deductions = AutoMapper.Mapper.Map<PayrollYearSummationReducer.Result, PayrollDeductions>(result);

                            // The three adjustments run in this order, each taking the payroll
                            // returned by the previous one; only the last one needs the employee.
                            payroll = PayrollHelper.AdjustMaxAmounts(application, payroll, company);
                            payroll = PayrollHelper.AdjustCafeteria(payroll, company);

                            payroll = PayrollHelper.AdjustExemptSalaries(employee, payroll);

                            bulkInsert.Store(new W2
                            {
                                CompanyId = company.Id,
                                Data = PayrollHelper.MapToW2(payroll, employee, application)
                            });
                            j++;

                            // For page 1, j 200 and 2000 total results the value is (1024 + 200) /
                            // 2000 * 100 = 61.2, logged as 61; values of 5 or less and 99 or more
                            // are left to the fixed messages.
                            progress = CalculateProgress(j, page, 1024, stats.TotalResults);
                            if (progress > 5 && progress < 99)
                            {
                                _logger.Info(progress.ToString(), HubType.W2);
                            }
                        }
                    }
                    page++;
                    skipped += stats.SkippedResults;
                }
                while (row.Count == 1024);
            }

            _logger.Info("99", HubType.W2);

            // The bulk insert ended when its using block disposed it; waiting again lets later
            // queries see the new W2s before 100 is logged.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            _logger.Info("100", HubType.W2);
        }

        private int CalculateProgress(int iteration, int currentPage, int elementsPerPage, int total)
        {
            // The division is done in double, and anything over 100 is capped: a single result
            // gives (0 + 2) / 1 * 100 = 200, which is returned as 100.
            var progress = ((currentPage * elementsPerPage + iteration) / (double)total) * 100;
            return progress > 100 ? 100 : (int)progress;
        }

        private Employee MapFromJObject(Raven.Json.Linq.RavenJObject json, string employeeId)
        {
            // Id is set from the key passed in rather than taken from the deserialized JSON.
            var employee = JsonConvert.DeserializeObject<Employee>(json.ToString());
            employee.Id = employeeId;
            return employee;
        }
    }
}
