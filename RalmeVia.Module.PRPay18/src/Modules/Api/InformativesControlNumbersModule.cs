/*
 * Exposes the HTTP API for the control (serial) number ranges of a company's 480.6 and 480.7
 * informative returns. Each route reads `companyId` from the query string, loads the company
 * through the bus, and binds an `InformativeControlNumberScreenModel` from the request. It then
 * hands the form type and amended flag to sagas that report, assign, deassign or validate ranges.
 * The plain POST route sizes new ranges from counts of not-printed informatives. It then runs
 * `CreateSerialNumberRange`, which writes the range onto the company, saves it, re-reads the stats
 * and assigns numbers, in that order. Failures are returned as JSON with status 400.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay18.CQRS.Commands;
using RalmeVia.Module.PRPay18.CQRS.Sagas;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Module.PRPay18.Models.Validators;
using RalmeVia.Config;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Exceptions;
using simplyCQRS;
using Nancy;
using Nancy.ModelBinding;

namespace RalmeVia.Module.PRPay18.Modules.Api
{
    using CQRS.Queries;

    public class InformativesControlNumbersModule : NancyModule
    {
        /// <summary>
        /// Translates the form type string sent by the client into an `InformativeType`. Each
        /// "Amended" key maps to the same enum value as its plain form, because the amended flag is
        /// worked out separately by checking the string for "Amended". A form type that is not a
        /// key here makes the indexer throw `KeyNotFoundException`.
        /// </summary>
        private readonly Dictionary<string, InformativeType> _formTypeMap = new Dictionary<string, InformativeType>()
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
            {"I4807DAmended", InformativeType.I480_7D},
        };

        /// <summary>
        /// All routes below are registered relative to the base path taken from `RoutesConfig`.
        /// </summary>
        public InformativesControlNumbersModule() : base(RoutesConfig.Instance.ApiInformativesControlNumbers)
        {
            Get["/"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                
                // Every route starts with this lookup so that an unknown company id is rejected
                // before the model is bound or any saga runs.
                var company = Bus.Query<Company>(new CompanyQuery() { CompanyId = companyId });

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                var model = this.Bind<InformativeControlNumberScreenModel>();

                // The amended flag comes only from the text of the form type, so "I4806AAmended"
                // gives `I480_6A` with `Amended` true.
                var amended = model.FormType.Contains("Amended");

                // This route has no try/catch, so an exception from the map lookup or the saga is
                // not turned into the JSON error bodies that the POST routes produce.
                var result = Bus.Execute<InformativesGetSerialNumberStatsSagaResult>(new InformativesGetSerialNumberStatsSaga()
                {
                    CompanyId = companyId,
                    InformativeType = _formTypeMap[model.FormType],
                    Amended = amended
                });

                // Only the first range returned by the saga is rewritten, and only when at least
                // one range exists; an empty list is returned as it is.
                if (result.SerialNumbers.Count > 0)
                {
                    // The start is forced to the fixed base for the flag, 753000001 for original
                    // forms or 101000001 for amended ones, whatever the saga returned. Next is the
                    // number after End, and Assigned counts from the base. For example, an
                    // original range ending at 753000010 gives Start 753000001, Next 753000011 and
                    // Assigned 10.
                    result.SerialNumbers[0].Start = amended ? 101000001 : 753000001;
                    result.SerialNumbers[0].Next = result.SerialNumbers[0].End + 1;
                    result.SerialNumbers[0].Assigned = !amended ? result.SerialNumbers[0].End - 753000000 : result.SerialNumbers[0].End - 101000000;
                }

                return Response.AsJson(result);
            };


            Post["/"] = _ =>
            {
                // Declared before the try so that the catch for
                // `SerialNumberRangeInvalidException` can report which form type was being
                // processed; it stays `All` if the failure happens before the form is parsed.
                var informativeType = InformativeType.All;
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var company = Bus.Query<Company>(new CompanyQuery() { CompanyId = companyId });

                    if (company == null)
                    {
                        return Response.BadRequestAsJson("Company not found");
                    }
                    
                    var pagingModel = this.Bind<InformativePagingModel>();

                    // Overrides any status sent by the client, so the counts below always cover
                    // not-printed informatives.
                    pagingModel.status = InformativeShowOptions.NotPrinted.ToString();

                    // The form type for this route comes from the `Form` query parameter through
                    // `QueryHelper`, not from the `FormType` field used by the other routes and
                    // the map above.
                    informativeType = QueryHelper.GetInformativeType((string)Request.Query.Form);

                    // This single model instance is passed to every `CreateSerialNumberRange` call
                    // below, and each call replaces its `SerialNumbers` list.
                    var model = this.Bind<InformativeControlNumberScreenModel>();

                    // The combined 6AB selection is split into four counts: 6A original, 6A
                    // amended, 6B original and 6B amended. Each count gets its own range, so the
                    // two forms and both flags are numbered independently.
                    if (informativeType == InformativeType.I480_6AB)
                    {
                        // Each search shares the same paging model and sorts by serial number.
                        // Only its `Total` is used, as the number of informatives that need
                        // control numbers.
                        var query3 = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
                        {
                            CompanyId = companyId,
                            PagingModel = pagingModel,
                            InformativeType = InformativeType.I480_6A,
                            FilterByAmendedFlag = true,
                            Amended = false,
                            ShowOptions = InformativeShowOptions.NotPrinted,
                            SortOptions = InformativeSortOptions.SerialNumber
                        });

                        var query4 = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
                        {
                            CompanyId = companyId,
                            PagingModel = pagingModel,
                            InformativeType = InformativeType.I480_6A,
                            FilterByAmendedFlag = true,
                            Amended = true,
                            ShowOptions = InformativeShowOptions.NotPrinted,
                            SortOptions = InformativeSortOptions.SerialNumber
                        });

                        var query5 = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
                        {
                            CompanyId = companyId,
                            PagingModel = pagingModel,
                            InformativeType = InformativeType.I480_6B,
                            FilterByAmendedFlag = true,
                            Amended = false,
                            ShowOptions = InformativeShowOptions.NotPrinted,
                            SortOptions = InformativeSortOptions.SerialNumber
                        });

                        var query6 = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
                        {
                            CompanyId = companyId,
                            PagingModel = pagingModel,
                            InformativeType = InformativeType.I480_6B,
                            FilterByAmendedFlag = true,
                            Amended = true,
                            ShowOptions = InformativeShowOptions.NotPrinted,
                            SortOptions = InformativeSortOptions.SerialNumber
                        });

                        // All four counts are taken before any range is created, because each
                        // `CreateSerialNumberRange` call saves the company and assigns numbers.
                        CreateSerialNumberRange(company, model, query3.Total, InformativeType.I480_6A, false);
                        CreateSerialNumberRange(company, model, query4.Total, InformativeType.I480_6A, true);
                        CreateSerialNumberRange(company, model, query5.Total, InformativeType.I480_6B, false);
                        CreateSerialNumberRange(company, model, query6.Total, InformativeType.I480_6B, true);                        
                    }
                    else
                    {
                        // For any single form type, one count is taken for original informatives
                        // and one for amended ones, and each gets its own range.
                        var query = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
                        {
                            CompanyId = companyId,
                            PagingModel = pagingModel,
                            InformativeType = informativeType,
                            FilterByAmendedFlag = true,
                            Amended = false,
                            ShowOptions = InformativeShowOptions.NotPrinted,
                            SortOptions = InformativeSortOptions.SerialNumber
                        });


                        var query2 = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery()
                        {
                            CompanyId = companyId,
                            PagingModel = pagingModel,
                            InformativeType = informativeType,
                            FilterByAmendedFlag = true,
                            Amended = true,
                            ShowOptions = InformativeShowOptions.NotPrinted,
                            SortOptions = InformativeSortOptions.SerialNumber
                        });

                        // The original range is created, saved and assigned before the amended
                        // one.
                        CreateSerialNumberRange(company, model, query.Total, informativeType, false);
                        CreateSerialNumberRange(company, model, query2.Total, informativeType, true);

                    }
                    return Response.AsJson(HttpStatusCode.OK);
                }
                catch (SerialNumberRangeInvalidException e)
                {
                    // The range error returns its parameters and the form type, so the client can
                    // tell which of up to four ranges failed.
                    return Response.AsJson(new { message = e.Message, e.Params, FormType = informativeType.ToString() }, HttpStatusCode.BadRequest);
                }
                catch (Exception e)
                {
                    // Any other exception, including a failed map lookup or a null reference, is
                    // returned as a 400 with its message only.
                    return Response.AsJson(new { message = e.Message }, HttpStatusCode.BadRequest);
                }

            };

            Post["/assign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery() { CompanyId = companyId });

                if (company == null)
                {
                    // This route reports a missing company with an anonymous message object rather
                    // than `BadRequestAsJson`, so the JSON shape differs from the other routes.
                    return Response.AsJson(new { message = "Company not found." }, HttpStatusCode.BadRequest);
                }

                var model = this.Bind<InformativeControlNumberScreenModel>();

                try
                {
                    // The ranges in the request body are checked before the saga runs, so an
                    // invalid range throws `SerialNumberRangeInvalidException` before any numbers
                    // are assigned.
                    ValidateControlNumberRange(model.SerialNumbers);

                    // The saga receives only the company id, form type and flag, not the submitted
                    // ranges; the ranges here are used for validation alone.
                    var lastSerialNumber = Bus.Execute<InformativeAssignControlNumbersSagaResult>(new InformativeAssignControlNumbersSaga()
                    {
                        CompanyId = company.Id,
                        InformativeType = _formTypeMap[model.FormType],
                        Amended = model.FormType.Contains("Amended")
                    });

                    // Only `LeftUnassigned` is sent back from the saga result.
                    return Response.AsJson(new { LeftUnassigned = lastSerialNumber.LeftUnassigned }, HttpStatusCode.OK);
                }
                catch (SerialNumberRangeInvalidException e)
                {
                    return Response.AsJson(new { message = e.Message, e.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { message = e.Message }, HttpStatusCode.BadRequest);
                }
            };


            Post["/deassign"] = _ =>
            {
                // Unlike the other POST routes, this one has no try/catch, so a failed lookup or
                // saga exception propagates to Nancy.
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery() { CompanyId = companyId });

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                var model = this.Bind<InformativeControlNumberScreenModel>();

                // This saga is run without reading a result, and the route answers 200 once it
                // returns.
                Bus.Execute(new InformativesDeassignForCompanySaga()
                {
                    CompanyId = company.Id,
                    InformativeType = _formTypeMap[model.FormType],
                    Amended = model.FormType.Contains("Amended")
                });

                return HttpStatusCode.OK;
            };

            Post["/validate"] = _ =>
            {
                // Here the body is bound before the company is checked, which only changes the
                // order of work; a missing company still gets a 400.
                var model = this.Bind<InformativeControlNumberScreenModel>();
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery() { CompanyId = companyId });

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                try
                {
                    // The same range check as in /assign runs first, so the outside-range saga
                    // only ever receives ranges that passed `SerialNumberRangeValidator`.
                    ValidateControlNumberRange(model.SerialNumbers);

                    // The saga result is returned unchanged under `data`.
                    var result = Bus.Execute<InformativeControlNumbersOutsideRangeValidationsSaga.Result>(
                        new InformativeControlNumbersOutsideRangeValidationsSaga()
                        {
                            CompanyId = company.Id,
                            SerialNumbers = model.SerialNumbers,
                            FormType = _formTypeMap[model.FormType],
                            Amended = model.FormType.Contains("Amended")
                        });

                    return Response.AsJson(new
                    {
                        data = result
                    }, HttpStatusCode.OK);
                }
                catch (SerialNumberOrphanRecordException e)
                {
                    return Response.AsJson(new
                    {
                        message = e.Message,
                        FormType = model.FormType
                    }, HttpStatusCode.BadRequest);
                }
                catch (SerialNumberRangeInvalidException e)
                {
                    return Response.AsJson(new
                    {
                        message = e.Message,
                        e.Params,
                        FormType = model.FormType
                    }, HttpStatusCode.BadRequest);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { message = e.Message }, HttpStatusCode.BadRequest);
                }
            };
        }

        /// <summary>
        /// A null list is replaced by an empty one before mapping, so the validator always receives
        /// a list. The models are mapped to `SerialNumber` entities because the validator works on
        /// those.
        /// </summary>
        private void ValidateControlNumberRange(List<SerialNumberModel> model)
        {
            SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>((model ?? new List<SerialNumberModel>())));
        }

        /// <summary>
        /// Builds the first range for a form when none exists yet. It starts just above the base
        /// for the flag and is as long as the count, so an original form with 5 informatives gets
        /// 753000001 to 753000005, and an amended one gets 101000001 to 101000005. A count of zero
        /// or less returns null, and callers then add no range.
        /// </summary>
        private SerialNumberModel CreateInitialControlNumberRange(long informativesCounter, bool amended)
        {
            return informativesCounter > 0
                ? new SerialNumberModel()
                {
                    Start = amended ? 101000001 : 753000001,
                    End = amended ? 101000000 + informativesCounter : 753000000 + informativesCounter
                }
                : null;
        }

        /// <summary>
        /// Works out one range for a form type and flag, writes it onto the company, saves the
        /// company, then re-reads the stats into the model and runs the assignment saga. The stats
        /// and assignment sagas receive only the company id, so they work from whatever the save
        /// has stored.
        /// </summary>
        private void CreateSerialNumberRange(Company company, InformativeControlNumberScreenModel model, long informativesCounter, InformativeType informativeType, bool amended)
        {
            var result = Bus.Execute<InformativesGetSerialNumberStatsSagaResult>(new InformativesGetSerialNumberStatsSaga()
            {
                CompanyId = company.Id,
                InformativeType = informativeType,
                Amended = amended
            });

            // The model's ranges are always reset, so what the previous call for another form left
            // in the shared model is not carried over.
            model.SerialNumbers = new List<SerialNumberModel>();

            // The holder for all serial number lists is created on demand, so the switch below can
            // assign into it.
            if (company.AnnualInformation.InformativeReturns.SerialNumbers == null)
            {
                company.AnnualInformation.InformativeReturns.SerialNumbers = new InformativeSerialNumbers();
            }

            // When the saga reports no existing range, the new range depends only on the count.
            if (result.SerialNumbers.Count == 0)
            {
                var initialControlNumberRange = CreateInitialControlNumberRange(informativesCounter, amended);
                if (initialControlNumberRange != null)
                {
                    model.SerialNumbers.Add(initialControlNumberRange);
                }
            }
            else
            {
                // Asks for the serial numbers already in use for this form and flag, so a new
                // range can continue after them.
                var assignedRanges = Bus.Query<List<long>>(new InformativesSerialNumbersInUseQuery()
                  {
                      CompanyId = company.Id,
                      InformativeType = informativeType,
                      Amended = amended
                  });

                if (assignedRanges.Count > 0)
                {
                    if (informativesCounter > 0)
                    {
                        // The new range continues from the last element of the in-use list and is
                        // as long as the count. For example, if that element is 753000010 and the
                        // count is 3, the range is 753000011 to 753000013.
                        model.SerialNumbers.Add(new SerialNumberModel()
                        {
                            Start = assignedRanges[assignedRanges.Count - 1] + 1,
                            End = assignedRanges[assignedRanges.Count - 1] + informativesCounter
                        });
                    }
                    else
                    {
                        // With nothing new to number, the first range reported by the stats saga
                        // is kept as it is.
                        model.SerialNumbers.Add(result.SerialNumbers[0]);
                    }
                }
                else
                {
                    // Existing ranges with no numbers in use are treated like having no range: a
                    // fresh range is built from the base.
                    var initialControlNumberRange = CreateInitialControlNumberRange(informativesCounter, amended);
                    if (initialControlNumberRange != null)
                    {
                        model.SerialNumbers.Add(initialControlNumberRange);
                    }
                }
            }

            // The entity list stored on the company is a mapped copy of the model list built
            // above.
            var controlNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.SerialNumbers);

            // Each form type and flag pair has its own property on the serial number holder. A
            // type not listed here, such as `All` or `I480_6AB`, sets no property, but the company
            // is still saved below.
            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806AAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806A = controlNumbers;
                    }
                    break;
                case InformativeType.I480_6B:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806BAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806B = controlNumbers;
                    }
                    break;
                case InformativeType.I480_6C:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806CAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806C = controlNumbers;
                    }
                    break;
                case InformativeType.I480_6D:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806DAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806D = controlNumbers;
                    }
                    break;
                case InformativeType.I480_7:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807Amended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807 = controlNumbers;
                    }
                    break;
                case InformativeType.I480_7A:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807AAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807A = controlNumbers;
                    }
                    break;
                case InformativeType.I480_7B:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807BAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807B = controlNumbers;
                    }
                    break;
                case InformativeType.I480_7C:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807CAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807C = controlNumbers;
                    }
                    break;
                case InformativeType.I480_7D:
                    if (amended)
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807DAmended = controlNumbers;
                    }
                    else
                    {
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807D = controlNumbers;
                    }
                    break;
            }

            // The company is saved through a command sent on the bus before the stats are read
            // again. This lets the re-read and the assignment saga see the range written above.
            Bus.Send(new CompanySaveCommand()
            {
                Company = company
            });

            // The stats are read a second time so that the model ends with the ranges as they
            // stand after the save, not the ones built in this method.
            var result2 = Bus.Execute<InformativesGetSerialNumberStatsSagaResult>(new InformativesGetSerialNumberStatsSaga()
            {
                CompanyId = company.Id,
                InformativeType = informativeType,
                Amended = amended
            });

            model.SerialNumbers = result2.SerialNumbers;

            // Assigns control numbers within the saved range. Its result is discarded, so the POST
            // route only reports failures through exceptions.
            Bus.Execute<InformativeAssignControlNumbersSagaResult>(new InformativeAssignControlNumbersSaga()
            {
                CompanyId = company.Id,
                InformativeType = informativeType,
                Amended = amended
            });
        }
    }
}
