/*
 * Serves the payroll HTTP endpoints under the configured payroll route: searching, previewing a
 * calculation, saving and bulk deleting. Each handler binds request data, sends queries, commands
 * or sagas through the Bus, and turns the outcome into a view or a JSON response. Saving and
 * deleting check whether the company's quarter is locked before changing anything. Saving also
 * refuses payrolls with no values and reports an ETag error when the save fails with a non-current
 * etag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Client.Linq;

using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses;
using Nancy.Responses.Negotiation;
using Nancy.Validation;

using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;

using CompanyQuarterLockedStatusQuery = RalmeVia.Module.PRPay17.CQRS.Queries.CompanyQuarterLockedStatusQuery;

using simplyCQRS;
using simplyCQRS.Command;

using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
	public class PayrollModule : NancyModule
	{
		private RalmeVia.Config.ModuleConfig _config;

		/// <summary>
		/// Runs the search saga and wraps its page of payrolls in a SuccessResponse. Exist is true
		/// even when the collection is empty, and Extra carries the saga's total count rather than
		/// the page size.
		/// </summary>
		private SuccessResponse<PayrollModel, long> SearchPayrolls(PagingModel model, string companyId, string employeeId, bool bypassSavingParameters = false)
		{
			var result = Bus.Execute<PayrollSearchSagaResult>(
				new PayrollSearchSaga
				{
					PagingModel = model,
					EmployeeId = employeeId,
					CompanyId = companyId,
					BypassSavingParameters = bypassSavingParameters
				});

			return new SuccessResponse<PayrollModel, long>
			       	{
						Exist = true,
						Collection = this.Map<IList<PayrollModel>>(result.Payrolls),
			       		Extra = result.Total,
			       		PageSize = model.pageSize,
			       		Status = model.status
			       	};
		}

		public PayrollModule()
			: base(RoutesConfig.Instance.ApiPayroll)
		{
			// Config is resolved once from this module's assembly; the calculate handler reads its
			// SuiteYear to date new payrolls.
			_config = RalmeVia.Config.ModuleConfig.GetModuleConfig(GetType().Assembly);

            Put["/getList"] = _ =>
            {
                var employeeId = (string) Request.Query["employeeId"];
                var companyId = (string) Request.Query["companyId"];
                // bypassSave is optional and defaults to false. When present, its text goes
                // through Convert.ToBoolean, so anything other than "True" or "False" (in any
                // case) throws a FormatException.
                bool bypassSavingParameters = Request.Query.bypassSave.HasValue ? Convert.ToBoolean(Request.Query.bypassSave.ToString()) : false;

                var model = this.Bind<PagingModel>();
                SuccessResponse<PayrollModel, long> result = SearchPayrolls(model, companyId, employeeId, bypassSavingParameters);

                // Negotiation sends the same result either as the index view or as serialized
                // data, depending on what the request accepts.
                return this.Negotiate.WithView("index").WithModel(result);
            };

			Post["/calculate"] = _ =>
            {
                var employeeId = (string) Request.Query["empId"];
                var payrollId = (string) Request.Query["payrollId"];

				var model = this.Bind<PayrollNewModel>();

                var validation = this.Validate(model);
                if (!validation.IsValid) return Response.BadRequestAsJson(validation);

                Payroll payroll;
                var sagaCalc = new PayrollCalculateSaga();
                // Without a payrollId, a blank payroll dated the last day of SuiteYear is built
                // with empty sub-objects for the mapping and the saga to fill. HasPayDate is set
                // only if the client sent a pay date.
                if (string.IsNullOrWhiteSpace(payrollId))
                {
                    payroll = new Payroll
                    {
                        PayDate = new DateTime(_config.SuiteYear, 12, 31),
                        EmployeeId = employeeId,
                        Informational = new PayrollInformational(),
                        Taxable = new PayrollTaxable(),
                        NonTaxable = new PayrollNonTaxable(),
                        Deductions = new PayrollDeductions()
                    };

                    if (!string.IsNullOrEmpty(model.PayDate))
                    {
                        sagaCalc.HasPayDate = true;
                    }
                }
                else
                {
                    payroll = Bus.Query<Payroll>(
                        new PayrollQuery
                        {
                            Id = payrollId
                        });
                    // A stored payroll already carries its own pay date, so HasPayDate is always
                    // true here.
                    sagaCalc.HasPayDate = true;
                }

                // Posted values overwrite the payroll only when the model names an employee;
                // otherwise the stored or blank payroll is calculated as it is.
                if (!string.IsNullOrWhiteSpace(model.EmployeeId))
                {
                    payroll = this.Map(model, payroll);
                }

                // A payrollId that matches no stored payroll leaves payroll null, and the request
                // ends here with 400.
                if (payroll == null) return Response.AsJson(new ErrorResponse { Error = "Payroll not found." }, HttpStatusCode.BadRequest);

                sagaCalc.CalculateDeductions = model.CalculateDeductions;
                sagaCalc.Payroll = payroll;
                sagaCalc.EmployeeId = payroll.EmployeeId;
                var calculationResult = Bus.Execute<PayrollNewModel>(sagaCalc);

                // The calculation is returned with 203 Non-Authoritative Information instead of
                // 200.
                return
                    Response.AsJson(
                        this.Map<PayrollNewModel, PayrollCalculationResultModel>(calculationResult),
                        HttpStatusCode.NonAuthoritativeInformation);
            };

            Put["/"] = _ =>
            {
                var model = this.Bind<PayrollNewModel>();

                var validation = this.Validate(model);
                if (!validation.IsValid) return Response.BadRequestAsJson(validation);

                var employee = Bus.Query<Employee>(new EmployeeQuery
                {
                    EmployeeId = (string)Request.Query["employeeId"]
                });

                // A missing or unmatched payrollId falls back to a new payroll owned by the
                // queried employee. The null-conditional access keeps this from throwing before
                // the employee null check below.
                var payroll = Bus.Query<Payroll>(new PayrollQuery
                                        {
                                            Id = (string)Request.Query["payrollId"]
                                        }) ?? new Payroll { EmployeeId = employee?.Id, CompanyId = employee?.CompanyId };

                var application = Bus.Query<Application>(new ApplicationQuery());

                if (employee == null) return Response.AsJson(new ErrorResponse { Error = "Employee not found." }, HttpStatusCode.BadRequest);
                // Rejects a stored payroll that belongs to a different employee than the one named
                // in the query string.
                if (employee.Id != payroll.EmployeeId) return Response.AsJson(new ErrorResponse { Error = "Employee id mismatch." }, HttpStatusCode.BadRequest);

                payroll = this.Map(model, payroll);

                // The lock check runs only when the pay date's year, as a string, equals the
                // application year; a payroll dated in any other year skips it.
                if(application.Year == payroll.PayDate.Year.ToString() && Bus.Query<bool>(new CompanyQuarterLockedStatusQuery{Quarter = payroll.PayDate.QuarterNumber(), CompanyId = employee.CompanyId}))
                    return Response.AsJson(new ErrorResponse { Error = "LockedQuarter", Exception = "LockedQuarter" }, HttpStatusCode.BadRequest);

                // Rejected as NoValues only when all amounts sum to zero and TotalWeeks is also
                // zero; either one being nonzero lets the payroll through.
                if (payroll.SumAllAmounts() == 0.0M && payroll.Deductions.TotalWeeks == 0)
                    return Response.AsJson(new ErrorResponse { Error = "NoValues", Exception = "NoValues" }, HttpStatusCode.BadRequest);

                try
                {
                    Bus.Send(new PayrollSaveCommand { Payroll = payroll });
                }
                catch (CommandExecutionException ex)
                {
                    // The etag message is looked for in the exception and in up to two levels of
                    // inner exceptions. Any other command failure is rethrown unchanged.
                    if(ex.Message.Contains("non current etag") ||
                        (ex.InnerException?.Message.Contains("non current etag")?? false) ||
                        (ex.InnerException?.InnerException?.Message.Contains("non current etag")?? false))
                    {
                        return Response.AsJson(new ErrorResponse{ Error = "ETag", Exception = "ETag" }, HttpStatusCode.BadRequest);
                    }

                    throw;
                }

                // After the save, the payroll is recalculated and the saga's model is returned
                // with 200.
                var saga = new PayrollCalculateSaga {Payroll = payroll, EmployeeId = payroll.EmployeeId};
                var result = Bus.Execute<PayrollNewModel>(saga);

				return Response.AsJson(result, HttpStatusCode.OK);
			};

            Post["/delete"] = _ =>
            {
                // Ids that match no stored payroll are skipped without error.
                var models = this.Bind<List<PayrollNewModel>>();
                foreach (var model in models)
                {
                    var item = Bus.Query<Payroll>(new PayrollQuery {Id = model.Id});

                    if (item != null)
                    {
                        // A locked quarter stops the loop with 400, but payrolls earlier in the
                        // list have already been sent for deletion.
                        if(Bus.Query<bool>(new CompanyQuarterLockedStatusQuery{Quarter = item.PayDate.QuarterNumber(), CompanyId = item.CompanyId}))
                            return Response.AsJson(new ErrorResponse { Error = "LockedQuarter", Exception = "LockedQuarter" }, HttpStatusCode.BadRequest);

                        Bus.Send(new PayrollDeleteCommand {Id = item.Id});
                    }
                }

                // Waits until the indexes are no longer stale, so queries run after this response
                // reflect the deletions.
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return HttpStatusCode.OK;
            };
        }
    }
}
