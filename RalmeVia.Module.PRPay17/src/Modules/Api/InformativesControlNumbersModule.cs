/*
 * Serves HTTP endpoints that read and change a company's informative-return serial (control)
 * number ranges, one form type at a time. Each handler reads `companyId` from the query string,
 * loads the company through `Bus.Query`, and answers 400 if it is missing. It then binds an
 * `InformativeControlNumberScreenModel` and turns its `FormType` string into an `InformativeType`
 * through `_formTypeMap`, plus an amended flag taken from the string itself. Work is handed to
 * sagas run with `Bus.Execute`: GET reports stats, POST / stores new ranges and saves the company,
 * /assign and /validate check the ranges before their sagas run, and /deassign runs a deassign
 * saga. Most failures come back as 400 JSON with a `message` field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Config.RoutesConfigs;
using RalmeVia.Utils.Exceptions;
using simplyCQRS;
using RalmeVia.Module.PRPay17.Areas.Hr2.Services;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Validators;
using RalmeVia.Module.PRPay17.Services;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
	/// <summary>
	/// Nancy module whose route handlers are all registered in the constructor. It holds no
	/// per-request state beyond the read-only form type map.
	/// </summary>
	public class InformativesControlNumbersModule : NancyModule
    {
        /// <summary>
        /// Maps the client's form type string to an `InformativeType`, with each plain key and its
        /// "Amended" key sharing one enum value. For example, "I4807B" and "I4807BAmended" both
        /// give I480_7B, and the amended flag is worked out separately from the string. Lookups use
        /// the indexer with the default case-sensitive comparer, so an unknown or differently cased
        /// key throws `KeyNotFoundException`.
        /// </summary>
        private readonly Dictionary<string, InformativeType> _formTypeMap = new Dictionary<string, InformativeType>
        {
            {"I4806A", InformativeType.I480_6A},
            {"I4806B", InformativeType.I480_6B},
            {"I4806C", InformativeType.I480_6C},
            {"I4806D", InformativeType.I480_6D},
            {"I4807", InformativeType.I480_7},
            {"I4807A", InformativeType.I480_7A},
            {"I4807B", InformativeType.I480_7B},
            {"I4807C", InformativeType.I480_7C},
            {"I4807D", InformativeType.I480_7D},
            {"I4806AAmended", InformativeType.I480_6A},
            {"I4806BAmended", InformativeType.I480_6B},
            {"I4806CAmended", InformativeType.I480_6C},
            {"I4806DAmended", InformativeType.I480_6D},
            {"I4807Amended", InformativeType.I480_7},
            {"I4807AAmended", InformativeType.I480_7A},
            {"I4807BAmended", InformativeType.I480_7B},
            {"I4807CAmended", InformativeType.I480_7C},
            {"I4807DAmended", InformativeType.I480_7D}
        };

        /// <summary>
        /// Every route below is relative to the base path configured as
        /// `ApiInformativesControlNumbers`.
        /// </summary>
        public InformativesControlNumbersModule() : base(RoutesConfig.Instance.ApiInformativesControlNumbers)
        {
            // Returns serial number stats for one form type without changing anything.
            Get["/"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];
                // This lookup and the null check are repeated in every handler except that
                // /validate binds the model first.
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                // `FormType` must be a key of `_formTypeMap`, otherwise the indexer below throws.
                // This handler has no try/catch around it.
                var model = this.Bind<InformativeControlNumberScreenModel>();
                // The amended flag comes from the `FormType` string, not from the map. For
                // example, "I4806CAmended" gives I480_6C with `Amended` = true.
                var result =
                    Bus.Execute(
                        new InformativesGetSerialNumberStatsSaga
                        {
                            CompanyId = companyId,
                            InformativeType = _formTypeMap[model.FormType],
                            Amended = model.FormType.Contains("Amended")
                        });

                return Response.AsJson(result);
            };

            // Replaces the stored ranges for one form type. It runs the clearing saga, writes the
            // mapped ranges onto the company, saves the company, and returns the model with
            // refreshed stats.
            Post["/"] = _ =>
            {
                var informativeType = InformativeType.All;
                try
                {
                    var companyId = (string) Request.Query["companyId"];
                    var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                    if (company == null)
                    {
                        return Response.BadRequestAsJson("Company not found");
                    }

                    var model = this.Bind<InformativeControlNumberScreenModel>();
                    // A null `FormType` throws here, before the map lookup, and the generic catch
                    // turns it into a 400.
                    var isAmended = model.FormType.Contains("Amended");
                    informativeType = _formTypeMap[model.FormType];
                    // The clearing saga runs before the company is changed. If it throws, nothing
                    // below runs and the new ranges are not saved.
                    var command = new InformativeClearSerialNumbersOutsideOfRangeSaga
                    {
                        CompanyId = company.Id,
                        SerialNumbers = model.SerialNumbers,
                        InformativeType = informativeType,
                        Amended = isAmended
                    };

                    Bus.Execute(command);

                    // Converts the bound models to entity `SerialNumber` objects, which are stored
                    // on the company.
                    var serialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.SerialNumbers);
                    // Creates the container on first use so the assignments in the switch never
                    // dereference null.
                    if (company.AnnualInformation.InformativeReturns.SerialNumbers == null)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers = new InformativeSerialNumbers();
                    }

                    // Picks the property that matches the form type and amended flag, and replaces
                    // that whole list. Every value `_formTypeMap` can produce has a case, so one
                    // property is always set. For example, I480_7 with `isAmended` true writes
                    // `I4807Amended`.
                    switch (informativeType)
                    {
                        case InformativeType.I480_6A:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806AAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806A = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_6B:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806BAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806B = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_6C:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806CAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806C = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_6D:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806DAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4806D = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_7:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807Amended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807 = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_7A:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807AAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807A = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_7B:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807BAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807B = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_7C:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807CAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807C = serialNumbers;
                            }
                            break;
                        case InformativeType.I480_7D:
                            if (isAmended)
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807DAmended = serialNumbers;
                            }
                            else
                            {
                                company.AnnualInformation.InformativeReturns.SerialNumbers.I4807D = serialNumbers;
                            }
                            break;
                    }

                    // The save comes after the switch so the persisted company holds the new list.
                    Bus.Send(new CompanySaveCommand {Company = company});

                    // Stats are fetched after the save so the response reflects the ranges just
                    // stored, for the same type and amended flag.
                    var stats = Bus.Execute(
                        new InformativesGetSerialNumberStatsSaga
                        {
                            CompanyId = companyId,
                            InformativeType = informativeType,
                            Amended = isAmended
                        });

                    // The model is echoed back with its serial numbers replaced by the saga's view
                    // of them.
                    model.SerialNumbers = stats.SerialNumbers;

                    return Response.AsJson(model);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    // The range error carries the offending parameters and the enum name of the
                    // form type. The enum name uses underscores, such as "I480_6A", unlike the key
                    // the client sent.
                    return Response.AsJson(new
                    {
                        message = ex.Message,
                        serialNumberParams = ex.Params,
                        formType = informativeType.ToString()
                    }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    // Any other failure, including an unknown `FormType`, becomes a 400 with just
                    // the exception message.
                    return Response.AsJson(new
                    {
                        message = ex.Message
                    }, HttpStatusCode.BadRequest);
                }
            };

            // Validates the submitted ranges, then runs the assign saga for the mapped form type
            // and reports how many were left unassigned.
            Post["/assign"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});
                if (company == null)
                {
                    // This route reports a missing company as a `message` object, not through
                    // `BadRequestAsJson` like the other routes.
                    return Response.AsJson(new {message = "Company not found."}, HttpStatusCode.BadRequest);
                }

                var model = this.Bind<InformativeControlNumberScreenModel>();

                try
                {
                    // Runs before the saga, so ranges that fail validation stop the request before
                    // any assignment. Note that only the validation uses `model.SerialNumbers`;
                    // the saga is given just the company, type and amended flag.
                    ValidateControlNumberRange(model.SerialNumbers);

                    var result =
                        Bus.Execute(
                            new InformativeAssignControlNumbersSaga
                            {
                                CompanyId = company.Id,
                                InformativeType = _formTypeMap[model.FormType],
                                Amended = model.FormType.Contains("Amended")
                            });
                    // Only the `LeftUnassigned` value of the saga result is returned.
                    return Response.AsJson(new
                    {
                        leftUnassigned = result.LeftUnassigned
                    });
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    // Unlike POST /, this error body carries no `formType`.
                    return Response.AsJson(new
                    {
                        message = ex.Message,
                        serialNumberParams = ex.Params
                  }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    // Covers other failures here, such as a `FormType` key that is not in the map.
                    return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Runs the deassign saga for one form type. Exceptions are not caught here, and
            // success is a bare 200 with no body.
            Post["/deassign"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                var model = this.Bind<InformativeControlNumberScreenModel>();

                Bus.Execute(new InformativesDeassignForCompanySaga
                {
                    CompanyId = company.Id,
                    InformativeType = _formTypeMap[model.FormType],
                    Amended = model.FormType.Contains("Amended")
                });

                // No JSON is returned on success, only the status code.
                return HttpStatusCode.OK;
            };

            // Checks the submitted ranges without saving them: first the local range validator,
            // then a saga that checks against existing data.
            Post["/validate"] = _ =>
            {
                // The model is bound before the company lookup, so the catch blocks below can use
                // `model.FormType`.
                var model = this.Bind<InformativeControlNumberScreenModel>();

                var companyId = (string) Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                try
                {
                    // Local validation runs first, so malformed ranges fail before the saga is
                    // run.
                    ValidateControlNumberRange(model.SerialNumbers);

                    // This saga takes its form type as `FormType`, not `InformativeType`, and also
                    // receives the submitted ranges.
                    var result =
                        Bus.Execute(new InformativeControlNumbersOutsideRangeValidationsSaga
                        {
                            CompanyId = company.Id,
                            SerialNumbers = model.SerialNumbers,
                            FormType = _formTypeMap[model.FormType],
                            Amended = model.FormType.Contains("Amended")
                        });

                    // The saga's result is sent back under `message` with status 200.
                    return Response.AsJson(new {message = result}, HttpStatusCode.OK);
                }
                catch (SerialNumberOrphanRecordException ex)
                {
                    // Here `formType` echoes the raw string the client sent, such as
                    // "I4806AAmended", not the enum name used in POST /.
                    return Response.AsJson(new
                    {
                        message = ex.Message,
                        formType = model.FormType
                    }, HttpStatusCode.BadRequest);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    // Same range error shape as POST /, but `formType` is the client's original
                    // string.
                    return Response.AsJson(new
                    {
                        message = ex.Message,
                        serialNumberParams = ex.Params,
                        formType = model.FormType
                    }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    // Any other failure, such as an unknown form type, becomes a 400 with the
                    // message alone.
                    return Response.AsJson(new {message = ex.Message}, HttpStatusCode.BadRequest);
                }
            };
        }

        /// <summary>
        /// Shared by /assign and /validate. A null list is replaced with an empty one before
        /// mapping, so the validator always receives a list. The callers catch
        /// `SerialNumberRangeInvalidException` around this call.
        /// </summary>
        private void ValidateControlNumberRange(List<SerialNumberModel> model)
        {
            SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model ?? new List<SerialNumberModel>()));
        }
    }
}
