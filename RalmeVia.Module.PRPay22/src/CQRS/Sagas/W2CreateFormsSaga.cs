/*
 * Generates W2 documents for a company from its yearly payroll totals. After checking that the
 * company has employees, it deletes the company's W2 documents with an empty
 * EFileConfirmationNumber and loads the W2s that remain. It then pages through
 * PayrollYearSummationReducer results for the application year, 1024 rows at a time, and
 * bulk-inserts a new W2 for each employee not already covered. Stage markers 1, 2, 3, 5, 99 and
 * 100 and percentage strings are sent to the console hub, and the handler waits for non-stale
 * indexes before returning.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using NLog;
using Raven.Abstractions.Linq;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateForm
{
    public class W2CreateFormsSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2CreateFormsSagaHandler : SagaHandler<W2CreateFormsSaga>
    {
        private readonly IDocumentSession _session;
        private readonly Logging.ILogger _logger;
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        public W2CreateFormsSagaHandler(IDocumentSession session, Logging.ILogger logger)
        {
            _session = session;
            // Each reducer row can trigger up to two Loads, so the per-session request cap is
            // lifted.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            _logger = logger;
        }

        public override void Handle(W2CreateFormsSaga saga)
        {
            Company company = Bus.Query<Company>(new CompanyQuery() { CompanyId = saga.CompanyId });
            Application application = Bus.Query<Application>(new ApplicationQuery());

            _logger.Info("1", Logging.HubType.Console);
            // Validate no employees
            if (_session.Query<Employee>().Count(x => x.CompanyId == company.Id) == 0)
            {
                throw new Exception("UI_W2_Main_NoEmployeesError");
            }

            // The wait comes before DeleteByIndex so that the W2Index query sees current
            // documents.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            _logger.Info("2", Logging.HubType.Console);
            // Delete all pending file forms.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex("W2Index",
                    new Raven.Abstractions.Data.IndexQuery
                    {
                        Query = string.Format("CompanyId:{0} AND EFileConfirmationNumber:[[EMPTY_STRING]]", company.Id)
                    }).WaitForCompletion();

            _logger.Info("3", Logging.HubType.Console);
            // Create new w-2
            var currentW2List = Bus.Query<List<Data.Entities.W2>>(new W2AllForCompanyQuery { CompanyId = company.Id });
            // This list is fetched after the delete, so it holds only W2s that were kept there.
            // Employees already present in it are skipped below.
            _logger.Info("5", Logging.HubType.Console);

            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {
                // skipResults adds up stats.SkippedResults from every page so that later pages
                // start past the rows the server skipped.
                int pageIndex = 0, storedResults = 0, skipResults = 0;
                int year = Convert.ToInt32(application.Year);
                int lastReportedProgress = 0;

                List<PayrollYearSummationReducer.Result> results;
                RavenQueryStatistics stats;

                do
                {
                    // WaitForNonStaleResultsAsOfNow makes the reduce results reflect current
                    // payroll. Include preloads the Employee documents so the Loads below can be
                    // served from the session.
                    results = _session.Query<PayrollYearSummationReducer.Result, PayrollYearSummationReducer>()
                        .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                        .Include<PayrollYearSummationReducer.Result, Employee>(i => i.EmployeeId)
                        .Where(x => x.CompanyId == company.Id && x.Year == year)
                        .Statistics(out stats)
                        .Skip(pageIndex * 1024 + skipResults)
                        .Take(1024)
                        .ToList();

                    // The counter restarts at 1 on each page and is incremented before use, so the
                    // first W2 stored on a page reports iteration 2.
                    storedResults = 1;
                    foreach (var result in results)
                    {
                        // An employee who already has a W2 in currentW2List gets no new one.
                        if (!currentW2List.Any(x => x.Data.EmployeeId == result.EmployeeId))
                        {

                            object nonStronglyTypedEmployee = _session.Load<object>(result.EmployeeId);
                            Employee employee;

                            // If the untyped load does not return a dynamic JSON wrapper, the
                            // typed Load is used. Otherwise the wrapper's inner JSON is
                            // deserialized into Employee.
                            if (nonStronglyTypedEmployee as IDynamicJsonObject == null)
                            {
                                employee = _session.Load<Employee>(result.EmployeeId);
                            }
                            else
                            {
                                employee = MapFromJObject(((IDynamicJsonObject)nonStronglyTypedEmployee).Inner, result.EmployeeId);
                                employee.Id = result.EmployeeId;
                            }

                            // A missing employee is logged as a warning and skipped. It is not
                            // counted toward progress.
                            if (employee == null)
                            {
                                _nlog.Warn($"Attempting to create a W2 for a non-existing employee: {result.EmployeeId}. Skipping.");
                                continue;
                            }

                            // The reducer row is mapped into a Payroll and its four sections,
                            // which PayrollToW2Mapper then combines with the application, company
                            // and employee data.
                            var payroll = Mapper.Map<PayrollYearSummationReducer.Result, Payroll>(result);

                            payroll.Informational = Mapper.Map<PayrollYearSummationReducer.Result, PayrollInformational>(result);
                            payroll.Taxable = Mapper.Map<PayrollYearSummationReducer.Result, PayrollTaxable>(result);
                            payroll.NonTaxable = Mapper.Map<PayrollYearSummationReducer.Result, PayrollNonTaxable>(result);
                            payroll.Deductions = Mapper.Map<PayrollYearSummationReducer.Result, PayrollDeductions>(result);


                            bulkInsert.Store(new Data.Entities.W2
                            {
                                CompanyId = company.Id,
                                Data = PayrollToW2Mapper.Map(application, company, employee, payroll)
                            });

                            storedResults++;
                            lastReportedProgress = CalculateProgress(storedResults, pageIndex, 1024, stats.TotalResults);

                            // Values of 5 or less and 99 or more are not reported here; 99 and 100
                            // are sent after the loop.
                            if (lastReportedProgress > 5 && lastReportedProgress < 99)
                            {
                                _logger.Info(lastReportedProgress.ToString(), Logging.HubType.Console);
                            }
                        }
                    }
                    // The loop keeps going while a page comes back full, so a last page of exactly
                    // 1024 rows causes one extra query that returns nothing.
                    pageIndex++;
                    skipResults += stats.SkippedResults;

                } while (results.Count == 1024);
            }

            _logger.Info("99", Logging.HubType.Console);
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
            _logger.Info("100", Logging.HubType.Console);
        }

        /// <summary>
        /// Returns the percentage of total reached from the page offset plus the position on the
        /// page, capped at 100. For example, page 1, iteration 25, 1024 per page and a total of
        /// 2000 gives (1024+25)/2000*100 = 52.45, returned as 52.
        /// </summary>
        int CalculateProgress(int iteration, int currentPage, int elementsPerPage, int total)
        {
            double result = (double)(currentPage * elementsPerPage + iteration) / total * 100;
            return result > 100 ? 100 : (int)result;
        }

        private Employee MapFromJObject(Raven.Json.Linq.RavenJObject json, string employeeId)
        {
            // Id is assigned from the argument after deserializing, so it does not depend on the
            // JSON body.
            Employee instance = Raven.Imports.Newtonsoft.Json.JsonConvert.DeserializeObject<Employee>(json.ToString());
            instance.Id = employeeId;
            return instance;
        }
    }
}
