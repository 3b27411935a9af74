/*
 * Serves HTTP endpoints for reading, saving, validating, assigning and clearing a company's W-2
 * and W-2C control (serial) number ranges. Each handler reads companyId from the query string. All
 * handlers except /validate first load the company through a bus query. The actual work is handed
 * to sagas run on the bus, and the module keeps no state between requests. For the assign and
 * validate routes, posted ranges are bound to W2CompanyInfoModel and checked by
 * ValidateControlNumberRange before any saga runs.
 */
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Validators;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class W2ControlNumbersModule : NancyModule
    {
        /// <summary>
        /// Every route registered below is relative to the base path taken from
        /// RoutesConfig.Instance.ApiW2ControlNumbers.
        /// </summary>
        public W2ControlNumbersModule() : base(RoutesConfig.Instance.ApiW2ControlNumbers)
        {
            // Returns the company's stored W-2 and W-2C ranges with the statistics the stats saga
            // adds to them.
            Get["/"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                W2GetSerialNumberStatsSagaResult result;
                try
                {
                    // The saga receives the ranges as currently stored on the company, not
                    // anything from the request.
                    result = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
                    {
                        CompanyId = companyId,
                        W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
                        W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
                    });
                }
                catch (SerialNumberRangeInvalidException)
                {
                    // Invalid stored ranges do not fail the request: the client gets a 200 with
                    // both lists empty. Any other exception is not caught here.
                    result = new W2GetSerialNumberStatsSagaResult { W2CSerialNumbers = new List<SerialNumberModel>(), W2SerialNumbers = new List<SerialNumberModel>() };
                }
                
                var returnModel = new W2CompanyInfoModel
                {
                    W2SerialNumbers = result.W2SerialNumbers,
                    W2CSerialNumbers = result.W2CSerialNumbers,
                };

                return Response.AsJson(returnModel);
            };

            // Saves new ranges in a fixed order: clear numbers outside the posted ranges, write
            // and save the ranges, then recompute stats. Any exception along the way becomes a 400
            // carrying its message.
            Post["/"] = _ =>
            {
                try
                {
                    string companyId = Request.Query["companyId"];
                    var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                    if (company == null)
                        return Response.BadRequestAsJson("Company not found");

                    var model = this.Bind<W2CompanyInfoModel>();

                    // Runs before the posted ranges are copied onto the company and saved, with
                    // only the company id and the posted lists as input.
                    Bus.Execute(new W2ClearSerialNumbersOutsideOfRangeSaga
                    {
                        CompanyId = company.Id,
                        W2CSerialNumbers = model.W2CSerialNumbers,
                        W2SerialNumbers = model.W2SerialNumbers
                    });

                    // Both stored lists are fully replaced by the mapped posted lists, not merged.
                    company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.W2SerialNumbers);
                    company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.W2CSerialNumbers);

                    Bus.Send(new CompanySaveCommand { Company = company });

                    // Stats are computed from the lists just saved. They replace the posted lists
                    // in the returned model, so the response has the same shape as the GET result.
                    var result = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
                    {
                        CompanyId = companyId,
                        W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
                        W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
                    });

                    model.W2SerialNumbers = result.W2SerialNumbers;
                    model.W2CSerialNumbers = result.W2CSerialNumbers;
                    
                    return Response.AsJson(model);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new { error = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Assigns W-2 control numbers. The bound model is used only for range validation, and
            // the saga itself is given just the company id.
            Post["/assign"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (company == null)
                    return Response.AsJson(new { error = "Company not found." }, HttpStatusCode.BadRequest);

                var model = this.Bind<W2CompanyInfoModel>();
                try
                {
                    // Throws SerialNumberRangeInvalidException on a bad range, so no assignment
                    // happens. The exception is handled by the first catch below.
                    ValidateControlNumberRange(model);

                    var result = Bus.Execute<W2AssignControlNumbersSagaResult>(new W2AssignControlNumbersSaga
                    {
                        CompanyId = company.Id
                    });

                    // The count of W-2 documents left without a number is returned under the JSON
                    // key unassigned.
                    return Response.AsJson(new { unassigned = result.W2LeftUnassigned }, HttpStatusCode.OK);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    // The verbatim identifier @params produces a JSON property named params,
                    // carrying the exception's Params next to its message.
                    return Response.AsJson(new { error = ex.Message, @params = ex.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new { error = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Clears W-2 assignments for the company. There is no try block, so saga exceptions
            // leave the handler unhandled. Success is a bare 200 with no body.
            Post["/deassign"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                Bus.Execute(new W2DeassignForCompanySaga { CompanyId = company.Id });
                return HttpStatusCode.OK;
            };

            // Checks posted ranges against existing documents without saving anything. No company
            // lookup happens, so companyId goes to both sagas as received.
            Post["/validate"] = _ =>
            {
                var model = this.Bind<W2CompanyInfoModel>();
                string companyId = Request.Query["companyId"];

                try
                {
                    // Range shape is checked before either saga runs; a failure here returns
                    // params through the first catch.
                    ValidateControlNumberRange(model);

                    var w2 = Bus.Execute<W2ControlNumbersOutsideRangeValidationsSaga.Result>(new W2ControlNumbersOutsideRangeValidationsSaga
                    {
                        CompanyId = companyId,
                        W2SerialNumbers = model.W2SerialNumbers

                    });

                    var w2C = Bus.Execute<W2CControlNumbersOutsideRangeValidationsSaga.Result>(new W2CControlNumbersOutsideRangeValidationsSaga
                    {
                        CompanyId = companyId,
                        W2CSerialNumbers = model.W2CSerialNumbers
                    });

                    // Any submitted document outside a new range blocks the change. For example, a
                    // W-2 count of 0 and a W-2C count of 1 still gives a 400 with this error code
                    // string.
                    if(w2.SubmittedDocumentsOutsideRange > 0 || w2C.SubmittedDocumentsOutsideRange > 0)
                    {
                        return Response.AsJson(new { error = "UI_W2_ControlNumbers_OrphanSubmittedRecords" }, HttpStatusCode.BadRequest);
                    }

                    // With no submitted documents outside the ranges, the documents outside range
                    // for each type are returned with a 200.
                    return Response.AsJson(new
                    {
                        w2 = w2.DocumentsOutsideRange,
                        w2C = w2C.DocumentsOutsideRange
                    }, HttpStatusCode.OK);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    return Response.AsJson(new { error = ex.Message, @params = ex.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new { error = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // W-2C counterpart of /assign, returning W2CLeftUnassigned as unassigned.
            Post["/c/assign"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (company == null)
                    return Response.AsJson(new { error = "Company not found." }, HttpStatusCode.BadRequest);

                var model = this.Bind<W2CompanyInfoModel>();
                try
                {
                    ValidateControlNumberRange(model);

                    var result = Bus.Execute<W2CAssignControlNumbersSagaResult>(new W2CAssignControlNumbersSaga
                    {
                        CompanyId = company.Id
                    });

                    return Response.AsJson(new { unassigned = result.W2CLeftUnassigned }, HttpStatusCode.OK);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    return Response.AsJson(new { error = ex.Message, @params = ex.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new { error = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // W-2C counterpart of /deassign, also without exception handling.
            Post["/c/deassign"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                Bus.Execute(new W2CDeassignForCompanySaga { CompanyId = company.Id });
                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Maps each posted list to SerialNumber entities and validates it. The W-2 list is checked
        /// first, so when both are invalid only the W-2 error is thrown.
        /// </summary>
        private void ValidateControlNumberRange(W2CompanyInfoModel model)
        {
            SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model.W2SerialNumbers));
            SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model.W2CSerialNumbers));
        }
    }

}
