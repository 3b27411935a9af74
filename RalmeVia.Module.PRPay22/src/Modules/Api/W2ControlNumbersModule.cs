/*
 * Serves HTTP endpoints for reading, saving, validating, assigning and clearing serial-number
 * ranges on a company's W2 and W2C documents. Every handler reads companyId from the query string,
 * and all but the validate handler load the company over the bus and answer 400 when it is
 * missing. The real work happens in bus queries, commands and sagas. Handlers that change ranges
 * save the company with CompanySaveCommand and then rerun W2GetSerialNumberStatsSaga so the
 * response reflects the stored ranges. The assign handlers either build one sequential range from
 * the count of not-printed documents or validate the posted ranges before running the assign saga.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses.Negotiation;
using RalmeVia.Config;

using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas.W2;
using RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Validators;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using simplyCQRS;


namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Nancy module whose routes all hang off the base path
    /// RoutesConfig.Instance.ApiW2ControlNumbers; it keeps no state of its own between requests.
    /// </summary>
    public class W2ControlNumbersModule : NancyModule
    {
        /// <summary>
        /// All routes are registered here as lambdas, so each handler runs per request with its own
        /// Request, Bus and binding context.
        /// </summary>
        public W2ControlNumbersModule() : base(RoutesConfig.Instance.ApiW2ControlNumbers)
        {
            // Returns the company's stored W2 and W2C ranges, each enriched by the stats saga.
            Get["/"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                // Declared outside the try so the catch block can supply a fallback value.
                W2GetSerialNumberStatsSagaResult result;
                try
                {
                    result = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
                    {
                        CompanyId = companyId,
                        W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
                        W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
                    });
                }
                catch (SerialNumberRangeInvalidException)
                {
                    // An invalid stored range does not fail the request: the caller gets 200 with
                    // two empty lists instead of stats.
                    result = new()
                    {
                        W2CSerialNumbers = new(),
                        W2SerialNumbers = new()
                    };
                }

                var response = new W2CompanyInfoModel
                {
                    W2SerialNumbers = result.W2SerialNumbers,
                    W2CSerialNumbers = result.W2CSerialNumbers
                };

                return Response.AsJson(response);
            };

            // Reports whether the company's documents carry e-file confirmation numbers, passing
            // the query result through unchanged as JSON.
            Get["/hasEfile"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                var result = Bus.Query<W2HasEFileConfirmationNumbersQuery.Result>(new W2HasEFileConfirmationNumbersQuery
                {
                    CompanyId = companyId
                });

                return Response.AsJson(result);
            };

            // Saves the posted W2C ranges. It runs the same steps as the POST "/" handler below,
            // including writing both the W2 and the W2C lists from the posted model.
            Post["/c"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                    if (company == null)
                        return Response.BadRequestAsJson("Company not found");

                    // A failed or missing parse is ignored: controlNumbersType keeps
                    // default(ControlNumberType), which is then stored as that value's name.
                    Enum.TryParse((string)Request.Query["controlNumbersType"], out ControlNumberType controlNumbersType);
                    company.AnnualInformation.W2CompanyInfo.ControlNumbersType = controlNumbersType.ToString();

                    var model = this.Bind<W2CompanyInfoModel>();

                    // Runs before the posted ranges replace the company's ones, with the new
                    // ranges passed in. Whatever it clears is decided against the posted ranges,
                    // not the old ones.
                    Bus.Execute(new W2ClearSerialNumbersOutsideOfRangeSaga
                    {
                        CompanyId = company.Id,
                        W2CSerialNumbers = model.W2CSerialNumbers,
                        W2SerialNumbers = model.W2SerialNumbers
                    });

                    company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.W2SerialNumbers);
                    company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.W2CSerialNumbers);

                    Bus.Send(new CompanySaveCommand { Company = company });

                    // Stats are computed from the lists just saved, and the response returns the
                    // posted model with its two lists swapped for the enriched results.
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
                catch (Exception e)
                {
                    return Response.AsJson(new
                    {
                        e.Message
                    }, HttpStatusCode.BadRequest);
                }
            };

            // Saves the posted W2 and W2C ranges for the company, then returns them with fresh
            // stats.
            Post["/"] = _ =>
            {
                // The company lookup is inside the try here, so a failing query also yields a 400
                // with its message.
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                    if (company == null)
                        return Response.BadRequestAsJson("Company not found");

                    Enum.TryParse((string)Request.Query["controlNumbersType"], out ControlNumberType controlNumbersType);
                    company.AnnualInformation.W2CompanyInfo.ControlNumbersType = controlNumbersType.ToString();

                    // The body binds to W2CompanyInfoModel, and its two lists are what gets saved.
                    var model = this.Bind<W2CompanyInfoModel>();

                    Bus.Execute(new W2ClearSerialNumbersOutsideOfRangeSaga
                    {
                        CompanyId = company.Id,
                        W2CSerialNumbers = model.W2CSerialNumbers,
                        W2SerialNumbers = model.W2SerialNumbers
                    });

                    // Both lists are replaced wholesale. An empty posted list clears that kind of
                    // range on the company.
                    company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.W2SerialNumbers);
                    company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(model.W2CSerialNumbers);

                    // The save has to come before the stats saga below, so the stats reflect the
                    // ranges just written.
                    Bus.Send(new CompanySaveCommand { Company = company });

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
                catch (Exception e)
                {
                    return Response.AsJson(new
                    {
                        e.Message
                    }, HttpStatusCode.BadRequest);
                }
            };

            // Assigns control numbers to W2s. When the type is SequentialStartFirstReturnOfYear it
            // builds one range itself; for any other type it validates the posted ranges and runs
            // the assign saga.
            Post["/assign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company is null)
                    return Response.AsJson(new { Message = "Company not found." }, HttpStatusCode.BadRequest);

                // An unparsable type falls back to the enum default, which sends the request down
                // the non-sequential path unless that default is the sequential member.
                Enum.TryParse((string)Request.Query["controlNumbersType"], out ControlNumberType controlNumbersType);
                company.AnnualInformation.W2CompanyInfo.ControlNumbersType = controlNumbersType.ToString();

                var model = this.Bind<W2CompanyInfoModel>();

                if (controlNumbersType == ControlNumberType.SequentialStartFirstReturnOfYear)
                {
                    // Paging and filter values come from the same request; status is forced to
                    // NotPrinted, so w2sResults.Total counts only not-printed W2s.
                    var pagingModel = this.Bind<W2PagingModel>();
                    pagingModel.status = W2ShowOptions.NotPrinted.ToString();

                    var w2sResults = Bus.Execute<W2SearchSagaResult>(new W2SearchSaga
                    {
                        CompanyId = companyId,
                        BypassSavingParameters = true,
                        PagingModel = pagingModel
                    });

                    // Every W2 without an e-file confirmation number has its serial reset to 0 and
                    // is saved one by one. Only e-filed W2s keep their numbers through a
                    // sequential reassignment.
                    var resultList = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                    {
                        CompanyId = company.Id,
                        SortOptions = W2SortOptions.SSN
                    });

                    if (resultList != null && resultList.Count > 0)
                    {
                        foreach (var row in resultList.Where(x => x.EFileConfirmationNumber == null))
                        {
                            row.SerialNumber = 0;
                            Bus.Send(new W2SaveCommand { W2 = row });
                        }
                    }

                    // The stats come from the company's stored ranges as they were before this
                    // request. The branch below uses them to decide whether a range already
                    // exists.
                    var wResult = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
                    {
                        CompanyId = companyId.ToString(),
                        W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
                        W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
                    });

                    // The posted W2 ranges are discarded; the sequential path builds its own
                    // single range in a fresh list.
                    model.W2SerialNumbers = new();

                    // With no not-printed W2s, no range is built and the company's stored W2
                    // ranges are left as they are.
                    if (w2sResults != null && w2sResults.Total > 0)
                    {
                        if (wResult.W2SerialNumbers.Count == 0)
                        {
                            // No stored range yet: start fresh at the fixed start value. For
                            // example, with 4 not-printed W2s the range is 753000001 to 753000004.
                            CreateW2InitialControlNumberRange(model, 753000001, 753000000, w2sResults);
                            company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = new();
                        }
                        else
                        {
                            // Reloaded after the resets above, so SerialNumber 0 marks every W2
                            // that still needs a number.
                            var w2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                            {
                                CompanyId = company.Id,
                                SortOptions = W2SortOptions.SSN
                            });

                            if (w2s != null && w2s.Count(x => x.SerialNumber == 0) > 0)
                            {
                                // Serials already held, which are the e-filed W2s, in ascending
                                // order. The last element is the highest serial in use.
                                var handledW2s = w2s.Where(x => x.SerialNumber != 0).OrderBy(x => x.SerialNumber).Select(x => x.SerialNumber);

                                if (handledW2s.ToList().Count > 0)
                                {
                                    // Keeps the fixed start. If the first stored range still has
                                    // numbers available, its End is reused; otherwise the range
                                    // grows past the highest used serial. For example, with a
                                    // highest serial of 753000003 and 4 not-printed W2s, End is
                                    // 753000007.
                                    model.W2SerialNumbers.Add(new SerialNumberModel
                                    {
                                        Start = 753000001,
                                        End = wResult.W2SerialNumbers[0].Available > 0
                                            ? wResult.W2SerialNumbers[0].End
                                            : handledW2s.ToList()[handledW2s.Count() - 1] + w2sResults.Total
                                    });
                                }
                                else
                                {
                                    // Nothing holds a serial, so the range is rebuilt from the
                                    // not-printed count alone.
                                    CreateW2InitialControlNumberRange(model, 753000001, 753000000, w2sResults);
                                }
                            }
                            else
                            {
                                // Reached when the reload returned null or no W2 has serial 0; the
                                // range is still sized from the not-printed count.
                                CreateW2InitialControlNumberRange(model, 753000001, 753000000, w2sResults);
                            }

                            // The stored list is cleared so that only the single new range, added
                            // below, remains on the company.
                            company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = new();
                        }

                        // Every branch above adds exactly one range to model.W2SerialNumbers, so
                        // index 0 is the range just built.
                        var result = this.Map<SerialNumberModel, SerialNumber>(model.W2SerialNumbers[0]);

                        company.AnnualInformation.W2CompanyInfo.W2SerialNumbers.Add(result);
                    }


                    // The company and its new range are saved before the assign saga runs, and the
                    // saga is given only the company id. The response is the model holding the
                    // built range.
                    Bus.Send(new CompanySaveCommand { Company = company });
                    Bus.Execute<W2AssignControlNumbersSagaResult>(new W2AssignControlNumbersSaga { CompanyId = company.Id });

                    return Response.AsJson(model);
                }

                // For non-sequential types the posted ranges are validated but not written to the
                // company here; the assign saga then works from the company id alone.
                try
                {
                    ValidateControlNumberRange(model);

                    var result = Bus.Execute<W2AssignControlNumbersSagaResult>(new W2AssignControlNumbersSaga
                    {
                        CompanyId = company.Id
                    });
                    // Returns how many W2s the saga could not place, as LeftoverCount.
                    return Response.AsJson(new { LeftoverCount = result.W2LeftUnassigned });
                }
                catch (SerialNumberRangeInvalidException e)
                {
                    // A range validation failure returns its Message together with its Params; any
                    // other error returns only Message.
                    return Response.AsJson(new { e.Message, e.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Removes assigned W2 control numbers through the saga and replies with a bare 200 and
            // no body.
            Post["/deassign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                Bus.Execute(new W2DeassignForCompanySaga { CompanyId = company.Id });

                return HttpStatusCode.OK;
            };

            // Checks the posted ranges without saving anything. It binds the body before reading
            // companyId and never loads the company.
            Post["/validate"] = _ =>
            {
                var model = this.Bind<W2CompanyInfoModel>();
                var companyId = (string)Request.Query["companyId"];

                try
                {
                    // Structural range checks run first, so the outside-range sagas only see
                    // ranges that passed validation.
                    ValidateControlNumberRange(model);

                    var result = Bus.Execute<W2ControlNumbersOutsideRangeValidationsSaga.Result>(new W2ControlNumbersOutsideRangeValidationsSaga
                    {
                        CompanyId = companyId,
                        W2SerialNumbers = model.W2SerialNumbers
                    });

                    var result2 = Bus.Execute<W2CControlNumbersOutsideRangeValidationsSaga.Result>(new W2CControlNumbersOutsideRangeValidationsSaga
                    {
                        CompanyId = companyId,
                        W2CSerialNumbers = model.W2CSerialNumbers
                    });

                    // Submitted documents that fall outside the new ranges of either kind block
                    // the change, and the reply carries a message key rather than readable text.
                    if (result.SubmittedDocumentsOutsideRange > 0 || result2.SubmittedDocumentsOutsideRange > 0)
                    {
                        return Response.AsJson(new { Message = "UI_W2_ControlNumbers_OrphanSubmittedRecords" }, HttpStatusCode.BadRequest);
                    }

                    // Otherwise the reply gives the outside-range counts for W2 and W2C
                    // separately.
                    return Response.AsJson(new { DocumentsOutsideRange = result.DocumentsOutsideRange, W2CDocumentsOutsideRange = result2.DocumentsOutsideRange });
                }
                catch (SerialNumberRangeInvalidException e)
                {
                    return Response.AsJson(new { e.Message, e.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { e.Message }, HttpStatusCode.BadRequest);
                }
            };



            // W2C counterpart of the assign handler. Its sequential range starts at 101000001, and
            // it resets only W2Cs whose e-file confirmation number is null, empty or whitespace.
            Post["/c/assign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company is null)
                    return Response.AsJson(new { Message = "Company not found." }, HttpStatusCode.BadRequest);

                Enum.TryParse((string)Request.Query["controlNumbersType"], out ControlNumberType controlNumbersType);
                company.AnnualInformation.W2CompanyInfo.ControlNumbersType = controlNumbersType.ToString();

                var model = this.Bind<W2CompanyInfoModel>();

                if (controlNumbersType == ControlNumberType.SequentialStartFirstReturnOfYear)
                {
                    var pagingModel = this.Bind<W2PagingModel>();
                    pagingModel.status = W2ShowOptions.NotPrinted.ToString();

                    // The search saga gets company.Id here, whereas the W2 handler passes the raw
                    // query value.
                    var w2cResults = Bus.Execute<W2CSearchSagaResult>(new W2CSearchSaga
                    {
                        CompanyId = company.Id,
                        BypassSavingParameters = true,
                        PagingModel = pagingModel
                    });

                    var resultList = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                    {
                        CompanyId = company.Id,
                    });

                    if (resultList != null && resultList.Count > 0)
                    {
                        // IsNullOrWhiteSpace means a blank confirmation string also counts as not
                        // e-filed, unlike the null-only check on W2s.
                        foreach (var row in resultList.Where(x => string.IsNullOrWhiteSpace(x.EFileConfirmationNumber)))
                        {
                            row.SerialNumber = 0;
                            Bus.Send(new W2CSaveCommand { W2C = row });
                        }
                    }

                    var wResult = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
                    {
                        CompanyId = companyId,
                        W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
                        W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
                    });

                    model.W2CSerialNumbers = new();

                    if (w2cResults != null && w2cResults.Total > 0)
                    {
                        // Null stored W2C stats are treated the same as an empty list, so a fresh
                        // range is built.
                        if (wResult.W2CSerialNumbers == null || wResult.W2CSerialNumbers.Count == 0)
                        {
                            CreateW2CInitialControlNumberRange(model, 101000001, 101000000, w2cResults);
                            company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = new();
                        }
                        else
                        {
                            var w2cs = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                            {
                                CompanyId = company.Id,
                            });

                            if (w2cs != null && w2cs.Count(x => x.SerialNumber == 0) > 0)
                            {
                                var handledW2s = w2cs.Where(x => x.SerialNumber != 0).OrderBy(x => x.SerialNumber).Select(x => x.SerialNumber);

                                if (handledW2s.ToList().Count > 0)
                                {
                                    // Same rule as for W2s. For example, with a highest W2C serial
                                    // of 101000002 and 3 not-printed W2Cs, the End is 101000005
                                    // unless the first stored range still has numbers available.
                                    model.W2CSerialNumbers.Add(new SerialNumberModel
                                    {
                                        Start = 101000001,
                                        End = wResult.W2CSerialNumbers[0].Available > 0
                                            ? wResult.W2CSerialNumbers[0].End
                                            : handledW2s.ToList()[handledW2s.Count() - 1] + w2cResults.Total
                                    });
                                }
                                else
                                {
                                    CreateW2CInitialControlNumberRange(model, 101000001, 101000000, w2cResults);
                                }
                            }
                            else
                            {
                                CreateW2CInitialControlNumberRange(model, 101000001, 101000000, w2cResults);
                            }

                            company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = new();
                        }

                        var result = this.Map<SerialNumberModel, SerialNumber>(model.W2CSerialNumbers[0]);

                        company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers.Add(result);
                    }


                    Bus.Send(new CompanySaveCommand { Company = company });
                    Bus.Execute<W2CAssignControlNumbersSagaResult>(new W2CAssignControlNumbersSaga { CompanyId = company.Id });

                    // Unlike the W2 handler, it replies with only the End of the built range, or 0
                    // when none was built because no not-printed W2Cs were found.
                    return Response.AsJson(new { LastValue = model.W2CSerialNumbers.Count > 0 ? model.W2CSerialNumbers[0].End : 0 });
                }

                try
                {
                    ValidateControlNumberRange(model);

                    var result = Bus.Execute<W2CAssignControlNumbersSagaResult>(new W2CAssignControlNumbersSaga
                    {
                        CompanyId = company.Id
                    });
                    // The non-sequential path validates both posted lists, then reports
                    // W2CLeftUnassigned as LeftoverCount.
                    return Response.AsJson(new { LeftoverCount = result.W2CLeftUnassigned });
                }
                catch (SerialNumberRangeInvalidException e)
                {
                    return Response.AsJson(new { e.Message, e.Params }, HttpStatusCode.BadRequest);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Removes assigned W2C control numbers through the saga and replies with a bare 200.
            Post["/c/deassign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                Bus.Execute(new W2CDeassignForCompanySaga { CompanyId = company.Id });

                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Builds a range sized to the not-printed W2C count. End is emptyRange plus Total, so
        /// passing emptyRange as startRange minus one gives exactly Total numbers: with 101000001
        /// and 101000000 and a Total of 3, the range is 101000001 to 101000003. Callers only reach
        /// this with a Total above 0.
        /// </summary>
        private static void CreateW2CInitialControlNumberRange(W2CompanyInfoModel model, long startRange, long emptyRange, W2CSearchSagaResult w2Cs)
        {
            model.W2CSerialNumbers.Add(new SerialNumberModel
            {
                Start = startRange,
                End = emptyRange + w2Cs.Total
            });
        }

        /// <summary>
        /// W2 version of the helper above. With 753000001, 753000000 and a Total of 2, the range is
        /// 753000001 to 753000002.
        /// </summary>
        private static void CreateW2InitialControlNumberRange(W2CompanyInfoModel model, long startRange, long emptyRange, W2SearchSagaResult w2S)
        {
            model.W2SerialNumbers.Add(new SerialNumberModel
            {
                Start = startRange,
                End = emptyRange + w2S.Total
            });
        }

        /// <summary>
        /// Maps each posted list to SerialNumber entities and validates W2 then W2C. Anything
        /// thrown propagates to the calling handler, and those handlers turn
        /// SerialNumberRangeInvalidException into a 400 that carries its Params.
        /// </summary>
        private void ValidateControlNumberRange(W2CompanyInfoModel model)
        {
            SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model.W2SerialNumbers));
            SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model.W2CSerialNumbers));
        }
    }
}
