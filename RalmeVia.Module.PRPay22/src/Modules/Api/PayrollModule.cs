/*
 * Payroll HTTP endpoints for listing, previewing calculations, saving and bulk-deleting payrolls,
 * mounted under the route that RoutesConfig gives. Each handler binds the request body, reads
 * identifiers from the query string, and sends queries, commands and sagas through Bus, mapping
 * between entities and models on the way. Saving and deleting both check whether the company's
 * quarter is locked, though saving only checks when the pay date falls in the application's year.
 * Save turns a failed command whose messages mention "non current etag" into a 400 response.
 */
using Nancy;
using Nancy.ModelBinding;
using Nancy.Validation;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class PayrollModule : NancyModule
    {
        /// <summary>
        /// Loaded once per module instance from this module's assembly; its SuiteYear supplies the
        /// default pay date of a new payroll in the calculate handler.
        /// </summary>
        private ModuleConfig _config;

        /// <summary>
        /// Runs the search saga and wraps its payrolls for paging; Exist is set to true even when
        /// nothing matched, Extra carries the total count, and page size and status are echoed from
        /// the incoming model.
        /// </summary>
        private SuccessResponse<PayrollModel, long> SearchPayrolls(PagingModel model, string companyId, string employeeId, bool bypassSavingParameters = false)
        {
            var response = Bus.Execute<PayrollSearchSagaResult>(new PayrollSearchSaga
            {
                PagingModel = model,
                EmployeeId = employeeId,
                CompanyId = companyId,
                BypassSavingParameters = bypassSavingParameters
            });

            return new SuccessResponse<PayrollModel, long>
            {
                Exist = true,
                Collection = this.Map<IList<PayrollModel>>(response.Payrolls),
                Extra = response.Total,
                PageSize = model.pageSize,
                Status = model.status
            };
        }

        public PayrollModule()
            : base(RoutesConfig.Instance.ApiPayroll)
        {
            _config = ModuleConfig.GetModuleConfig(GetType().Assembly);

            // A listing reached by PUT, with paging taken from the body and the employee and
            // company filters taken from the query string.
            Put["/getList"] = _ =>
            {
                string employeeId = Request.Query["employeeId"];
                string companyId = Request.Query["companyId"];

                // An absent bypassSave means false; a value Convert.ToBoolean cannot parse,
                // anything other than true or false in any case, throws FormatException.
                bool bypassSavingParameters = Request.Query.bypassSave.HasValue ? Convert.ToBoolean(Request.Query.bypassSave.ToString()) : false;

                var model = this.Bind<PagingModel>();

                var response = SearchPayrolls(model, companyId, employeeId, bypassSavingParameters);

                // Content negotiation decides whether the "index" view or the serialized response
                // goes back to the client.
                return Negotiate.WithView("index").WithModel(response);
            };

            // Computes payroll figures for a new or stored payroll; this handler sends no save
            // command and answers with status 203.
            Post["/calculate"] = _ =>
            {
                string empId = Request.Query["empId"];
                string payrollId = Request.Query["payrollId"];

                var calculatePayrollBestMatchNewModel = this.Bind<PayrollNewModel>();

                var validationResult = this.Validate(calculatePayrollBestMatchNewModel);
                if (!validationResult.IsValid)
                {
                    return Response.BadRequestAsJson(validationResult);
                }

                Payroll payroll;
                var calculateSaga = new PayrollCalculateSaga();

                // With no payrollId a blank payroll is built for empId, dated 31 December of
                // SuiteYear (a SuiteYear of 2023 gives 2023-12-31), and HasPayDate is set only if
                // the request supplied a pay date.
                if (String.IsNullOrWhiteSpace(payrollId))
                {
                    payroll = new Payroll
                    {
                        PayDate = new DateTime(_config.SuiteYear, 12, 31),
                        EmployeeId = empId,
                        Informational = new PayrollInformational(),
                        Taxable = new PayrollTaxable(),
                        NonTaxable = new PayrollNonTaxable(),
                        Deductions = new PayrollDeductions()
                    };

                    if (!String.IsNullOrEmpty(calculatePayrollBestMatchNewModel.PayDate))
                        calculateSaga.HasPayDate = true;
                }
                else
                {
                    // A stored payroll counts as having a pay date whether or not the request sent
                    // one.
                    payroll = Bus.Query<Payroll>(new PayrollQuery { Id = payrollId });
                    calculateSaga.HasPayDate = true;
                }

                // Request values are merged onto the payroll only when the body names an employee;
                // otherwise the new or loaded payroll is calculated as it stands.
                if (!String.IsNullOrWhiteSpace(calculatePayrollBestMatchNewModel.EmployeeId))
                {
                    payroll = this.Map<PayrollNewModel, Payroll>(calculatePayrollBestMatchNewModel, payroll);
                }

                if (payroll == null) return Response.AsJson(new ErrorResponse { Error = "Payroll not found." }, HttpStatusCode.BadRequest);

                calculateSaga.CalculateDeductions = calculatePayrollBestMatchNewModel.CalculateDeductions;
                calculateSaga.Payroll = payroll;
                // The employee id comes from the payroll after merging, so a body EmployeeId takes
                // over from the empId query value.
                calculateSaga.EmployeeId = payroll.EmployeeId;

                var calculateDto = Bus.Execute<PayrollNewModel>(calculateSaga);

                return Response.AsJson(this.Map<PayrollNewModel, PayrollCalculationResultModel>(calculateDto), HttpStatusCode.NonAuthoritativeInformation);
            };

            Put["/"] = _ =>
            {
                var model = this.Bind<PayrollNewModel>();

                var validationResult = this.Validate(model);
                if (!validationResult.IsValid)
                {
                    return Response.BadRequestAsJson(validationResult);
                }

                // The employee must exist before anything is loaded or created; its id and company
                // decide ownership of a new payroll.
                var employee = Bus.Query<Employee>(new EmployeeQuery { EmployeeId = Request.Query["employeeId"] });
                if (employee == null)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Employee not found." },
                                           HttpStatusCode.BadRequest);
                }

                RalmeVia.Module.PRPay22.Data.Entities.Payroll payroll =
                    Bus.Query<RalmeVia.Module.PRPay22.Data.Entities.Payroll>(new PayrollQuery
                    {
                        Id = Request.Query["payrollId"]
                    });
                // An unknown or missing payrollId creates a new payroll owned by the employee and
                // their company.
                if (payroll == null)
                {
                    payroll = new RalmeVia.Module.PRPay22.Data.Entities.Payroll();
                    payroll.EmployeeId = employee.Id;
                    payroll.CompanyId = employee.CompanyId;
                }

                var app = Bus.Query<Application>(new ApplicationQuery());
                // Check
                if (employee.Id != payroll.EmployeeId)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Employee id mismatch." },
                                           HttpStatusCode.BadRequest);
                }
                payroll = this.Map<PayrollNewModel, RalmeVia.Module.PRPay22.Data.Entities.Payroll>(model, payroll);

                // Checks
                if (app.Year == payroll.PayDate.Year.ToString())
                {
                    bool quarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                        {
                            Quarter = payroll.PayDate.QuarterNumber(),
                            CompanyId = employee.CompanyId
                        });
                    if (quarterLocked)
                    {
                        return Response.AsJson(new ErrorResponse { Error = "LockedQuarter", Exception = "LockedQuarter" },
                                        HttpStatusCode.BadRequest);
                    }
                }

                // A payroll whose amounts total zero and that records no weeks is refused; either
                // a nonzero amount or nonzero weeks lets it through.
                if (payroll.SumAllAmounts() == 0m && payroll.Deductions.TotalWeeks == 0)
                {
                    return Response.AsJson(new ErrorResponse { Error = "NoValues", Exception = "NoValues" },
                                            HttpStatusCode.BadRequest);
                }

                // Save
                try
                {
                    Bus.Send(new PayrollSaveCommand { Payroll = payroll });
                }
                catch (CommandExecutionException ex)
                {
                    // The concurrency conflict is recognised by its message text on the exception
                    // or up to two inner levels; any other command failure is rethrown.
                    if (ex.Message.Contains("non current etag")
                        || ex.InnerException?.Message.Contains("non current etag") == true
                        || ex.InnerException?.InnerException?.Message.Contains("non current etag") == true)
                    {
                        return Response.AsJson(new ErrorResponse { Error = "ETag", Exception = "ETag" },
                                        HttpStatusCode.BadRequest);
                    }

                    throw;
                }

                // After the save, the payroll is recalculated and the computed model goes back
                // with 200.
                var dto = Bus.Execute<PayrollNewModel>(new PayrollCalculateSaga { Payroll = payroll, EmployeeId = payroll.EmployeeId });

                return Response.AsJson(dto, HttpStatusCode.OK);
            };

            Post["/delete"] = _ =>
            {
                // The body is a list; each item's Id selects one payroll to delete.
                var dtos = this.Bind<List<PayrollNewModel>>();

                foreach (var dto in dtos)
                {
                    // Ids that match no stored payroll are skipped without error.
                    var payroll = Bus.Query<Payroll>(new PayrollQuery { Id = dto.Id });

                    if (payroll != null)
                    {
                        bool quarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                        {
                            Quarter = payroll.PayDate.QuarterNumber(),
                            CompanyId = payroll.CompanyId
                        });
                        if (quarterLocked)
                        {
                            // A locked quarter stops the loop at once, and payrolls earlier in the
                            // list have already had delete commands sent; unlike save, this check
                            // does not depend on the application year.
                            return Response.AsJson(new ErrorResponse { Error = "LockedQuarter", Exception = "LockedQuarter" },
                                            HttpStatusCode.BadRequest);
                        }

                        Bus.Send(new PayrollDeleteCommand { Id = payroll.Id });
                    }
                }

                // Reached only after every listed payroll has been processed; the locked-quarter
                // return above skips this wait.
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return HttpStatusCode.OK;
            };
        }
    }
}
