/*
 * Exposes the HTTP endpoints under the RoutesConfig.ApiW2 base path for W2 records, W2C records
 * and a company's W2 settings: reading, paging, navigating, editing, saving, recreating and
 * deleting. Each handler reads companyId from the query string and binds the request body with
 * Nancy model binding. It then sends queries, commands and sagas through Bus and maps entities to
 * models with AutoMapper for the JSON reply. Handlers keep no shared state. Most handlers that
 * change data, plus /updateTotals, catch every exception and return its message with status 400;
 * the read handlers let exceptions reach Nancy.
 */
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Nancy module whose routes all sit under RoutesConfig.ApiW2, so "/get" here is that base path
    /// plus "/get".
    /// </summary>
    public class W2BaseModule : NancyModule
    {
        /// <summary>
        /// Every route is registered in this constructor as a lambda; the discard parameter
        /// receives route captures, which none of these routes read.
        /// </summary>
        public W2BaseModule()
            : base(RoutesConfig.ApiW2)
        {
            // Loads the company, copies only the listed W2 and IRS fields from the posted model
            // onto it, saves it and returns the saved state; other posted fields are ignored.
            Post["/companyInfo"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var company = Bus.Query<Company>(new CompanyQuery
                    {
                        CompanyId = companyId
                    });

                    // The company lookup happens before the body is bound, so an unknown companyId
                    // gets a plain 400 without the body being read.
                    if (company == null)
                    {
                        return Response.BadRequestAsJson("Company not found");
                    }

                    var request = this.Bind<CompanyEditModel>();

                    // W2CompanyInfo is created when missing so the assignments below have a
                    // target. IRSDepartment is not created here, so those assignments need the
                    // stored company to already have one.
                    if (company.AnnualInformation.W2CompanyInfo == null)
                    {
                        company.AnnualInformation.W2CompanyInfo = new W2CompanyInfo();
                    }

                    company.AnnualInformation.W2CompanyInfo.CompanyName = request.AnnualInformation.W2CompanyInfo.CompanyName;
                    company.AnnualInformation.W2CompanyInfo.Preparer = request.AnnualInformation.W2CompanyInfo.Preparer;
                    company.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId = request.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId;
                    company.AnnualInformation.W2AccessCode = request.AnnualInformation.W2AccessCode;
                    company.AnnualInformation.IRSDepartment.EmploymentCode = request.AnnualInformation.IRSDepartment.EmploymentCode;
                    company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator = request.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator;
                    // Replaces the stored address with a new entity mapped from the posted address
                    // model rather than editing the old one field by field.
                    company.AnnualInformation.W2CompanyInfo.Address = this.Map<AddressModel, Address>(request.AnnualInformation.W2CompanyInfo.Address);
                    company.AnnualInformation.IRSDepartment.OtherEINUsed = request.AnnualInformation.IRSDepartment.OtherEINUsed;
                    // A blank or whitespace cease date clears the field to null. Other text is
                    // parsed with Config.EnglishCulture, and text that cannot be parsed throws
                    // FormatException, which the catch below turns into a 400.
                    company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate = string.IsNullOrWhiteSpace(request.AnnualInformation.W2CompanyInfo.OperationsCeaseDate) ? (DateTime?)null : DateTime.Parse(request.AnnualInformation.W2CompanyInfo.OperationsCeaseDate, Config.EnglishCulture);
                    company.AnnualInformation.W2CompanyInfo.PrintSignatureDate = request.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                    // Saving comes before mapping the reply, so the returned model reflects the
                    // entity exactly as it was sent to the save command.
                    Bus.Send(new CompanySaveCommand
                    {
                        Company = company
                    });

                    var response = (CompanyEditModel)this.Map<Company, CompanyEditModel>(company);
                    return Response.AsJson(response);
                }
                catch (Exception e)
                {
                    // Any failure above, including binding and parsing, is reported as its
                    // exception message with status 400.
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Only Id is read from the bound W2. The reply pairs the mapped record with its
            // history from W2GetHistorySaga.
            Post["/get"] = _ =>
            {
                var request = this.Bind<W2>();

                W2 w2 = Bus.Query<W2>(new W2ByIdQuery
                {
                    Id = request.Id
                });

                // History is keyed by the Id of the loaded entity, not the posted one, so this
                // line needs the query to have returned a record.
                var w2History = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga
                {
                    Id = w2.Id
                });

                var response = new
                {
                    W2 = this.Map<W2, W2Model>(w2),
                    W2History = w2History
                };

                return Response.AsJson(response);
            };

            // Rebuilds the forms of one W2 for the company through W2RecreateFormsSaga and writes
            // an audit entry.
            Post["/recreateForms"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    Application application = Bus.Query<Application>(new ApplicationQuery());
                    var request = this.Bind<W2>();

                    // Year comes from the application settings through Convert.ToInt32, so a
                    // non-numeric year throws and becomes a 400.
                    var w2 = Bus.Execute<W2>(new W2RecreateFormsSaga
                    {
                        CompanyId = companyId,
                        W2Id = request.Id,
                        Year = Convert.ToInt32(application.Year)
                    });

                    // The audit entry is written only after the saga returns, so a failed recreate
                    // leaves no audit record.
                    Bus.Send(new AuditCommand { Message = $"W-2PR Recreate Forms was executed for CompanyId: {companyId} and the following W2Id: {request.Id} was recreated." });

                    return Response.AsJson(new { W2 = this.Map<W2, W2Model>(w2) });
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Deletes several W2 records at once; the body is a list of models of which only Id is
            // used.
            Post["/delete"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var request = this.Bind<List<W2Model>>();
                    var w2Ids = request.Select(x => x.Id).ToList();

                    Bus.Send(new W2DeleteFormsCommand { CompanyId = companyId, W2Ids = w2Ids });
                    // Runs after the delete command, so the audit entry and the OK reply wait
                    // until this saga has finished.
                    Bus.Execute(new WaitForNonStaleIndexesSaga());

                    // Ids are joined with commas, so ids "a" and "b" appear in the message as
                    // "a,b".
                    Bus.Send(new AuditCommand { Message = $"W-2PR Delete Forms was executed for CompanyId: {companyId} and the following W2Ids: {string.Join(",", w2Ids.Select(w2 => w2.ToString()).ToArray())} were deleted." });

                    return HttpStatusCode.OK;
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Needs only companyId; no body is bound. The saga runs first, so the audit entry is
            // written only when it finishes without throwing.
            Post["/createForms"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    Bus.Execute(new W2CreateFormsSaga
                    {
                        CompanyId = companyId
                    });

                    Bus.Send(new AuditCommand { Message = $"W-2PR Create Forms was executed for CompanyId: {companyId}." });

                    return HttpStatusCode.OK;
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Returns one page of W2 records through W2SearchSaga with the total count.
            Put["/getList"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                // False when the parameter is absent. When present it goes through
                // Convert.ToBoolean, which accepts "true" or "false" in any case but throws on
                // text such as "1"; this handler has no catch, so that exception reaches Nancy.
                bool bypassSave = Request.Query["bypassSave"].HasValue && Convert.ToBoolean(Convert.ToString(Request.Query["bypassSave"]));

                var paging = this.Bind<W2PagingModel>();

                W2SearchSagaResult w2Search = Bus.Execute<W2SearchSagaResult>(new W2SearchSaga
                {
                    CompanyId = companyId,
                    BypassSavingParameters = bypassSave,
                    PagingModel = paging
                });

                // Extra carries the total match count, while PageSize and Status echo the bound
                // paging input. Exist is true even when the page is empty.
                return new SuccessResponse<W2Model, long, string>
                {
                    Extra = w2Search.Total,
                    Collection = this.Map<List<W2Model>>(w2Search.W2S),
                    PageSize = paging.pageSize,
                    Status = paging.status,
                    Exist = true
                };
            };

            // Recalculates totals for a posted W2 and returns the result without saving anything.
            Post["/updateTotals"] = _ =>
            {
                try
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());

                    var model = this.Bind<W2>();

                    //If other retirement comp is greater than zero it will zero out CODA 401K
                    if (model.Data.OtherRetirement > 0 && model.Data.CODA401K > 0)
                    {
                        // With OtherRetirement 500 and CODA401K 300, CODA401K becomes 0 before
                        // totals are calculated; with OtherRetirement 0, the 300 is kept.
                        model.Data.CODA401K = 0;
                    }

                    // Totals use the posted values plus the application settings; the returned
                    // entity is only mapped, never sent to a save command.
                    var w2 = CalculateW2.UpdateTotals(model, application);
                    var response = new { W2 = this.Map<W2, W2Model>(w2) };
                    return Response.AsJson(response);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Navigation step: searches with the paging model and returns the first record of the
            // resulting page, with its history and position.
            Post["/nav"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var paging = this.Bind<W2PagingModel>();

                var w2Search = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = paging
                });

                // An empty page returns only TotalRecords and RecordElementNumber, with no W2 or
                // W2History keys, so callers must handle both reply shapes.
                if (w2Search.W2S.Count == 0)
                {
                    var emptyResponse = new
                    {
                        TotalRecords = w2Search.Total,
                        RecordElementNumber = w2Search.Skipped
                    };

                    return Response.AsJson(emptyResponse);
                }

                // The search result is reloaded by Id to get the full record, and only the first
                // hit of the page is used.
                var w2 = Bus.Query<W2>(new W2ByIdQuery
                {
                    Id = w2Search.W2S.First().Id
                });

                var w2History = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga
                {
                    Id = w2.Id
                });

                var response = new
                {
                    W2 = this.Map<W2, W2Model>(w2),
                    TotalRecords = w2Search.Total,
                    RecordElementNumber = w2Search.Skipped,
                    W2History = w2History
                };

                return Response.AsJson(response);
            };

            // Saves an edited W2 after checking a changed serial number against the company's
            // ranges and against other records.
            Post["/save"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var request = this.Bind<W2Model>();
                    // The bound model is first mapped to a separate entity so its values can be
                    // checked before they are copied onto the stored record.
                    var model = Mapper.Map<W2Model, W2>(request);
                    var w2 = Bus.Query<W2>(new W2ByIdQuery
                    {
                        Id = model.Id
                    });

                    // Serial checks run only when the posted serial is positive and differs from
                    // the stored one. With a stored serial of 100, posting 100 or 0 skips them,
                    // while posting 150 runs both checks.
                    if (model.SerialNumber > 0 && model.SerialNumber != w2.SerialNumber)
                    {
                        var serialNumberIsInRanges = Bus.Query<bool>(new W2SerialNumberInRangesQuery
                        {
                            CompanyId = companyId,
                            SerialNumber = model.SerialNumber
                        });

                        if (!serialNumberIsInRanges)
                        {
                            return Response.AsJson(new { Message = "UI_W2_Message_SerialNumberOutOfRange" }, HttpStatusCode.BadRequest);
                        }

                        var sequentialW2 = Bus.Query<W2>(new W2BySerialNumberQuery
                        {
                            CompanyId = companyId,
                            SerialNumber = model.SerialNumber
                        });

                        // A record found with this serial counts as a conflict only when it is a
                        // different record.
                        if (sequentialW2 != null && sequentialW2.Id != model.Id)
                        {
                            return Response.AsJson(new { Message = "UI_W2_Message_SerialNumberAlreadyInUse" }, HttpStatusCode.BadRequest);
                        }
                    }

                    // The companyId from the query string overrides any company value that came in
                    // the body.
                    model.CompanyId = companyId;
                    // Copies the checked values onto the loaded entity, so the save command
                    // receives the stored record with the mapped fields replaced.
                    Mapper.Map(model, w2);

                    Bus.Send(new W2SaveCommand { W2 = w2 });

                    return Response.AsJson((W2Model)this.Map<W2, W2Model>(w2));
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // W2C counterpart of /get: loads by the posted Id and returns the mapped record with
            // its history.
            Post["/c/get"] = _ =>
            {
                var request = this.Bind<W2C>();

                W2C w2c = Bus.Query<W2C>(new W2CByIdQuery
                {
                    Id = request.Id
                });

                var w2cHistory = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga
                {
                    Id = w2c.Id
                });

                var response = new
                {
                    W2C = this.Map<W2C, W2CModel>(w2c),
                    W2CHistory = w2cHistory
                };

                return Response.AsJson(response);
            };

            // Builds a W2C from an existing W2 through a query; nothing is saved by this route.
            Post["/c/newFromW2"] = _ =>
            {
                var request = this.Bind<W2>();

                W2C w2c = Bus.Query<W2C>(new W2CNewFromW2Query
                {
                    W2Id = request.Id
                });

                var response = new { W2C = this.Map<W2C, W2CModel>(w2c) };
                return Response.AsJson(response);
            };

            // Builds a new W2C from an existing W2C through a query; nothing is saved here either.
            Post["/c/newFromW2C"] = _ =>
            {
                var request = this.Bind<W2C>();

                W2C w2c = Bus.Query<W2C>(new W2CNewFromW2CQuery
                {
                    W2CId = request.Id
                });

                var response = new { W2C = this.Map<W2C, W2CModel>(w2c) };
                return Response.AsJson(response);
            };

            // W2C counterpart of /nav, with the same two reply shapes for empty and non-empty
            // pages.
            Post["/c/nav"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var paging = this.Bind<W2PagingModel>();

                var w2cSearch = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = paging
                });


                if (w2cSearch.W2Cs.Count == 0)
                {
                    var emptyResponse = new
                    {
                        TotalRecords = w2cSearch.Total,
                        RecordElementNumber = w2cSearch.Skipped
                    };

                    return Response.AsJson(emptyResponse);
                }

                var w2c = Bus.Query<W2C>(new W2CByIdQuery
                {
                    Id = w2cSearch.W2Cs.First().Id
                });

                var w2cHistory = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga
                {
                    Id = w2c.Id
                });

                var response = new
                {
                    W2C = this.Map<W2C, W2CModel>(w2c),
                    TotalRecords = w2cSearch.Total,
                    RecordElementNumber = w2cSearch.Skipped,
                    W2CHistory = w2cHistory
                };

                return Response.AsJson(response);
            };

            // Creates or updates a W2C, checking its serial number first, then returns the record
            // with its history.
            Post["/c/save"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var request = this.Bind<W2CModel>();
                    var model = Mapper.Map<W2CModel, W2C>(request);
                    // A blank Id means a new, empty W2C is filled in. Otherwise the stored record
                    // is loaded and updated.
                    var w2c = string.IsNullOrWhiteSpace(model.Id) ? new W2C() : Bus.Query<W2C>(new W2CByIdQuery
                    {
                        Id = model.Id
                    });

                    model.CompanyId = companyId;

                    // Unlike the W2 save, the range check runs for every positive serial, even one
                    // equal to the stored serial.
                    if (model.SerialNumber > 0)
                    {
                        var serialNumberIsInRanges = Bus.Query<bool>(new W2CSerialNumberInRangesQuery
                        {
                            CompanyId = companyId,
                            SerialNumber = model.SerialNumber
                        });

                        if (!serialNumberIsInRanges)
                        {
                            return Response.AsJson(new { Message = "UI_W2_Message_SerialNumberOutOfRange" }, HttpStatusCode.BadRequest);
                        }
                    }

                    // The uniqueness check runs only for existing records whose serial changes. A
                    // new W2C with serial 50 is range-checked but not checked against other
                    // records with serial 50.
                    if (!string.IsNullOrWhiteSpace(model.Id) &&
                        model.SerialNumber > 0 &&
                        w2c.SerialNumber != model.SerialNumber)
                    {
                        var sequentialW2C = Bus.Query<W2C>(new W2CBySerialNumberQuery
                        {
                            CompanyId = companyId,
                            SerialNumber = model.SerialNumber
                        });

                        if (sequentialW2C != null && sequentialW2C.Id != model.Id)
                        {
                            return Response.AsJson(new { Message = "UI_W2_Message_SerialNumberAlreadyInUse" }, HttpStatusCode.BadRequest);
                        }
                    }

                    // Copies the checked values onto the new or loaded entity before it is sent to
                    // the save command.
                    Mapper.Map(model, w2c);

                    Bus.Send(new W2CSaveCommand { W2C = w2c });

                    // History is read after the save command, using the Id held by the entity at
                    // that point.
                    var w2cHistory = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga
                    {
                        Id = w2c.Id
                    });

                    var response = new
                    {
                        W2C = this.Map<W2C, W2CModel>(w2c),
                        W2CHistory = w2cHistory
                    };

                    return Response.AsJson(response);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // W2C counterpart of /delete; only the Id of each posted model is used.
            Post["/c/delete"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var request = this.Bind<List<W2CModel>>();
                    var w2CIds = request.Select(x => x.Id).ToList();

                    Bus.Send(new W2CDeleteFormsCommand { CompanyId = companyId, W2CIds = w2CIds });
                    // Same ordering as the W2 delete: the audit entry and the OK reply wait until
                    // this saga finishes.
                    Bus.Execute(new WaitForNonStaleIndexesSaga());

                    Bus.Send(new AuditCommand { Message = $"W-2cPR Delete Forms was executed for CompanyId: {companyId} and the following W2CsIds: {string.Join(",", w2CIds.Select(w2 => w2.ToString()).ToArray())} were deleted." });

                    return HttpStatusCode.OK;
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // W2C counterpart of /getList, with the same bypassSave parsing and the same response
            // fields.
            Put["/c/getList"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                bool bypassSave = Request.Query["bypassSave"].HasValue && Convert.ToBoolean(Convert.ToString(Request.Query["bypassSave"]));

                var paging = this.Bind<W2PagingModel>();

                W2CSearchSagaResult w2cSearch = Bus.Execute<W2CSearchSagaResult>(new W2CSearchSaga
                {
                    CompanyId = companyId,
                    BypassSavingParameters = bypassSave,
                    PagingModel = paging
                });

                return new SuccessResponse<W2CModel, long, string>
                {
                    Extra = w2cSearch.Total,
                    Collection = this.Map<List<W2CModel>>(w2cSearch.W2Cs),
                    PageSize = paging.pageSize,
                    Status = paging.status,
                    Exist = true
                };
            };
        }
    }
}
