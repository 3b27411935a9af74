/*
 * Exposes the HTTP routes for W-2 and W-2C forms under the RoutesConfig.ApiW2 base path. Each
 * handler reads companyId from the query string and binds the request body. It passes the work to
 * Bus as a query, command or saga, maps entities to view models with AutoMapper and returns JSON.
 * Handlers share no state, so each request is independent. Most write routes catch any exception
 * and turn it into a 400 carrying the exception message. The delete routes send the delete
 * command, wait on an index saga and then audit, in that order.
 */
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Sagas.W2;
using RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateForm;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.W2;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Holds no fields, so all route state lives in the local variables of each handler lambda.
    /// </summary>
    public class W2BaseModule : NancyModule
    {
        /// <summary>
        /// Every route is registered in the constructor, so each path below is relative to the
        /// ApiW2 prefix.
        /// </summary>
        public W2BaseModule() : base(RoutesConfig.ApiW2)
        {
            #region Company

            // Updates a selected set of the company's W-2 annual information from the posted edit
            // model and saves the whole company entity.
            Post["/companyInfo"] = _ =>
            {
                try
                {
                    // The company is read from the query string, not from the bound body.
                    string companyId = Request.Query.companyId;

                    var company = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = companyId });
                    // Fails before the body is bound, so an unknown company never reaches the
                    // mapping below.
                    if (company == null)
                        return Response.BadRequestAsJson("Company not found");

                    // The bound model is used only as a source of the fields copied below; any
                    // other posted fields are ignored.
                    var companyInfo = this.Bind<CompanyEditModel>();

                    //
                    //Mapping
                    //
                    if(company.AnnualInformation.W2CompanyInfo == null)
                        company.AnnualInformation.W2CompanyInfo = new W2CompanyInfo();

                    // Only the listed fields are copied, and the rest of the stored company stays
                    // as loaded; W2CompanyInfo was created just above when null so these
                    // assignments have a target.
                    company.AnnualInformation.W2CompanyInfo.CompanyName = companyInfo.AnnualInformation.W2CompanyInfo.CompanyName;
                    company.AnnualInformation.W2CompanyInfo.Preparer = companyInfo.AnnualInformation.W2CompanyInfo.Preparer;
                    company.AnnualInformation.W2CompanyInfo.AgentIndicatorCode = companyInfo.AnnualInformation.W2CompanyInfo.AgentIndicatorCode;
                    company.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId = companyInfo.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId;
                    // EmploymentCode, ThirdPartySickPayIndicator and OtherEINUsed live on
                    // IRSDepartment rather than W2CompanyInfo, so the posted model must carry both
                    // sub-objects.
                    company.AnnualInformation.IRSDepartment.EmploymentCode = companyInfo.AnnualInformation.IRSDepartment.EmploymentCode;
                    company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator = companyInfo.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator;
                    // The address is rebuilt through AutoMapper from the posted AddressModel and
                    // replaces the stored address object as a whole.
                    company.AnnualInformation.W2CompanyInfo.Address = this.Map<Models.AddressModel, Address>(companyInfo.AnnualInformation.W2CompanyInfo.Address);
                    company.AnnualInformation.IRSDepartment.OtherEINUsed = companyInfo.AnnualInformation.IRSDepartment.OtherEINUsed;
                    // A null, empty or whitespace string clears the date to null; any other text
                    // is parsed with Config.EnglishCulture, and unparseable text throws a
                    // FormatException that the catch turns into a 400.
                    company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate = string.IsNullOrWhiteSpace(companyInfo.AnnualInformation.W2CompanyInfo.OperationsCeaseDate)
                                                                                        ? (DateTime?)null
                                                                                        : DateTime.Parse(companyInfo.AnnualInformation.W2CompanyInfo.OperationsCeaseDate, Config.EnglishCulture);
                    company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations = string.IsNullOrWhiteSpace(companyInfo.AnnualInformation.W2CompanyInfo.FirstDateOfOperations)
                                                                                        ? (DateTime?)null
                                                                                        : DateTime.Parse(companyInfo.AnnualInformation.W2CompanyInfo.FirstDateOfOperations, Config.EnglishCulture);
                    // Copied as-is, without the string parsing applied to the two dates above.
                    company.AnnualInformation.W2CompanyInfo.PrintSignatureDate = companyInfo.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                    //
                    //Save
                    //
                    Bus.Send(new CompanySaveCommand { Company = company });
                    // The reply is the entity after the save command, mapped back to the edit
                    // model.
                    return Response.AsJson(this.Map<Data.Entities.Company, CompanyEditModel>(company));
                }
                catch (Exception ex)
                {
                    // Every failure in this handler, including date parsing, comes back as a 400
                    // whose body holds only the exception message.
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            #endregion

            #region Simple

            /// <summary>
            /// Return the W-2
            /// </summary>
            Post["/get"] = _ =>
            {
                // Only the Id of the bound W-2 is used; the entity is reloaded from the store.
                var identity = this.Bind<Data.Entities.W2>();
                var w2 = Bus.Query<Data.Entities.W2>(new W2ByIdQuery { Id = identity.Id });
                // The history is fetched by the loaded form's Id and returned next to the mapped
                // form.
                var history = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga { Id = w2.Id });

                return Response.AsJson(
                    new SuccessResponse<W2Model, List<W2GetHistorySagaResult>>(
                        this.Map<Data.Entities.W2, W2Model>(w2),
                        history
                    )
                );
            };

            /// <summary>
            /// Re-creates the Forms
            /// </summary>
            Post["/recreateForms"] = _ =>
            {
                try
                {
                    // The recreate year comes from the application record, not from the request.
                    string companyId = Request.Query.companyId;
                    var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

                    var w2 = this.Bind<Data.Entities.W2>();
                    // The saga returns the rebuilt W-2, and that result, not the bound body, is
                    // mapped into the reply; Convert.ToInt32 turns application.Year into the int
                    // the saga takes.
                    var w2Response = Bus.Execute<Data.Entities.W2>(new W2RecreateFormsSaga { CompanyId = companyId, W2Id = w2.Id, Year = Convert.ToInt32(application.Year) });

                    // The audit entry is written only after the saga returns, so a failing saga
                    // leaves no audit record.
                    Bus.Send(new AuditCommand { Message = string.Format("W-2PR Recreate Forms was executed for CompanyId: {0} and the following W2Id: {1} was recreated.", companyId, w2.Id) });

                    return Response.AsJson(new SuccessResponse<W2Model>(this.Map<Data.Entities.W2, W2Model>(w2Response)));
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Delete the forms intended by passed id's
            /// </summary>
            Post["/delete"] = _ =>
            {
                try
                {
                    string companyId = Request.Query.companyId;
                    // Only the Id of each posted model is kept. With ids "a" and "b", W2Ids is
                    // ["a","b"].
                    var w2Ids = this.Bind<List<W2Model>>().Select(x => x.Id).ToList();
                    Bus.Send(new W2DeleteFormsCommand { CompanyId = companyId, W2Ids = w2Ids });
                    // Runs between the delete command and the audit, so the caller gets its OK
                    // only after this saga has finished.
                    Bus.Execute(new WaitForNonStaleIndexesSaga());
                    // The ids are joined with commas, so ["a","b"] appears as "a,b" in the audit
                    // message.
                    Bus.Send(new AuditCommand { Message = string.Format("W-2PR Delete Forms was executed for CompanyId: {0} and the following W2Ids: {1} were deleted.", companyId, string.Join(",", w2Ids.Select(w2 => w2.ToString()).ToArray())) });

                    // Success returns a bare 200 with no body.
                    return HttpStatusCode.OK;
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Create W-2 forms for the Given Company
            /// </summary>
            Post["/createForms"] = _ =>
            {
                try
                {
                    string companyId = Request.Query.companyId;
                    // Form creation for the whole company is done by the saga; only companyId is
                    // passed.
                    Bus.Execute(new W2CreateFormsSaga { CompanyId = companyId });
                    // Audited only after the saga finishes without throwing.
                    Bus.Send(new AuditCommand { Message = string.Format("W-2PR Create Forms was executed for CompanyId: {0}.", companyId) });

                    return HttpStatusCode.OK;
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Retrieves the W-2s according to the applied filters
            /// </summary>
            Put["/getList"] = _ =>
            {
                string companyId = Request.Query.companyId;
                // bypassSave is optional and defaults to false. When present, its text goes
                // through Convert.ToBoolean, which accepts "true" or "false" in any case; text
                // such as "1" throws a FormatException.
                bool byPassSavedParameters = Request.Query.bypassSave.HasValue ? Convert.ToBoolean(Request.Query.bypassSave.ToString()) : false;
                var pagingModel = this.Bind<W2PagingModel>();
                // The saga receives the paging model together with the bypass flag.
                var w2SagaResult = Bus.Execute<W2SearchSagaResult>(new W2SearchSaga { CompanyId = companyId, BypassSavingParameters = byPassSavedParameters, PagingModel = pagingModel });

                // The object is returned directly, and Nancy serializes it. Extra carries the
                // total match count, while PageSize and Status echo the request's paging model.
                return new SuccessResponse<W2Model, long, string>
                {
                    Collection = this.Map<List<W2Model>>(w2SagaResult.W2S),
                    Exist = true,
                    Extra = w2SagaResult.Total,
                    PageSize = pagingModel.pageSize,
                    Status = pagingModel.status
                };
            };

            #endregion

            #region Extended

            /// <summary>
            /// Update the totals of the passed W-2
            /// </summary>
            Post["/updateTotals"] = _ =>
            {
                try
                {
                    var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                    var w2 = this.Bind<Data.Entities.W2>();

                    // When both values are positive, CODA401K is zeroed before the totals are
                    // computed. For example, OtherRetirement 500 and CODA401K 300 are totalled as
                    // 500 and 0.
                    if (w2.Data.OtherRetirement > 0 && w2.Data.CODA401K > 0)
                        w2.Data.CODA401K = 0;

                    // Totals are calculated from the bound W-2 and the application record. No save
                    // command is sent here, so the result is only returned.
                    var result = CalculateW2.UpdateTotals(w2, application);

                    return Response.AsJson(new SuccessResponse<W2Model>(this.Map<Data.Entities.W2, W2Model>(result)));
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Return the last W-2 of the list and its history
            /// </summary>
            Post["/nav"] = _ =>
            {
                // Finds the first W-2 of the requested page and returns it with its position data
                // and history.
                string companyId = Request.Query.companyId;
                var w2SearchResult = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = this.Bind<W2PagingModel>()
                });

                // An empty page replies with the total and skipped counts wrapped in an
                // ErrorResponse. AsJson is called without a status here, so the status code stays
                // at the default 200.
                if (w2SearchResult.W2S.Count == 0)
                {
                    return Response.AsJson(new ErrorResponse<int, int>(w2SearchResult.Total, w2SearchResult.Skipped));
                }

                // The search result's first item is reloaded by Id to get the full entity, even
                // though the summary says the last.
                var w2 = Bus.Query<Data.Entities.W2>(new W2ByIdQuery { Id = w2SearchResult.W2S.First().Id });
                var history = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga { Id = w2.Id });
                // Total and Skipped are returned so the client can place this form within the
                // filtered list.
                return Response.AsJson(new SuccessResponse<W2Model, int, int, List<W2GetHistorySagaResult>>(this.Map<Data.Entities.W2, W2Model>(w2), w2SearchResult.Total, w2SearchResult.Skipped, history));
            };

            /// <summary>
            /// Save W-2
            /// </summary>
            Post["/save"] = _ =>
            {
                try
                {
                    string companyId = Request.Query.companyId;

                    // The posted model is mapped into a detached entity, and the stored W-2 is
                    // loaded to compare serial numbers against it.
                    var w2Edited = Mapper.Map<W2Model, Data.Entities.W2>(this.Bind<W2Model>());
                    var w2 = Bus.Query<Data.Entities.W2>(new W2ByIdQuery { Id = w2Edited.Id });

                    // The serial number must be within on of the predefined ranges
                    if (w2Edited.SerialNumber > 0 && w2Edited.SerialNumber != w2.SerialNumber)
                    {
                        var isWithinSerialNumberRanges = Bus.Query<bool>(new W2SerialNumberInRangesQuery { CompanyId = companyId, SerialNumber = w2Edited.SerialNumber });
                        if (!isWithinSerialNumberRanges)
                        {
                            // The error text is a UI resource key, not a readable message.
                            return Response.AsJson(new ErrorResponse<string>("UI_W2_Message_SerialNumberOutOfRange"), HttpStatusCode.BadRequest);
                        }
                        // The serial number must not be already in use
                        var w2BySerialNumber = Bus.Query<Data.Entities.W2>(new W2BySerialNumberQuery { CompanyId = companyId, SerialNumber = w2Edited.SerialNumber });
                        // A match with the same Id is this form itself, so only another form
                        // holding the serial counts as a conflict.
                        if (w2BySerialNumber != null && w2BySerialNumber.Id != w2Edited.Id)
                        {
                            return Response.AsJson(new ErrorResponse<string>("UI_W2_Message_SerialNumberAlreadyInUse"), HttpStatusCode.BadRequest);
                        }
                    }

                    // The company from the query string overrides any CompanyId in the posted
                    // body.
                    w2Edited.CompanyId = companyId;
                    // The edited values are copied onto the loaded instance, and that instance is
                    // the one saved and returned.
                    Mapper.Map(w2Edited, w2);

                    Bus.Send(new W2SaveCommand { W2 = w2 });
                    return Response.AsJson(this.Map<Data.Entities.W2, W2Model>(w2));
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            #endregion

            #region Summary

            /// <summary>
            /// Return the W-2C
            /// </summary>
            Post["/c/get"] = _ =>
            {
                // Mirrors the W-2 get route for a W-2C, and reuses the same history saga.
                var identity = this.Bind<Data.Entities.W2C>();
                var w2C = Bus.Query<Data.Entities.W2C>(new W2CByIdQuery { Id = identity.Id });
                var history = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga { Id = w2C.Id });

                return Response.AsJson(
                    new SuccessResponse<W2CModel, List<W2GetHistorySagaResult>>(
                        this.Map<Data.Entities.W2C, W2CModel>(w2C),
                        history
                    )
                );
            };

            /// <summary>
            /// Create a new W-2C from a W-2 
            /// </summary>
            Post["/c/newFromW2"] = _ =>
            {
                string w2Id = this.Bind<Data.Entities.W2>().Id;
                // Building the W-2C from the source W-2 is left to the query; no save command is
                // sent here, so the result is only returned to the client.
                var w2CResult = Bus.Query<Data.Entities.W2C>(new W2CNewFromW2Query { W2Id = w2Id });

                return Response.AsJson(new SuccessResponse<W2CModel>(this.Map<Data.Entities.W2C, W2CModel>(w2CResult)));
            };

            /// <summary>
            /// Create a new W-2C from a W-2C 
            /// </summary>
            Post["/c/newFromW2C"] = _ =>
            {
                string w2CId = this.Bind<Data.Entities.W2C>().Id;
                // Same as the route above, but the source is an existing W-2C.
                var w2CResult = Bus.Query<Data.Entities.W2C>(new W2CNewFromW2CQuery { W2CId = w2CId });

                return Response.AsJson(new SuccessResponse<W2CModel>(this.Map<Data.Entities.W2C, W2CModel>(w2CResult)));
            };

            /// <summary>
            /// Return the last W-2C of the list and its history
            /// </summary>
            Post["/c/nav"] = _ =>
            {
                // Mirrors the W-2 nav route for W-2C searches, and uses the same W2PagingModel.
                string companyId = Request.Query.companyId;
                var w2CSearchResult = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = this.Bind<W2PagingModel>()
                });

                // An empty page again replies with the total and skipped counts as a
                // default-status ErrorResponse.
                if (w2CSearchResult.W2Cs.Count == 0)
                {
                    return Response.AsJson(new ErrorResponse<int, int>(w2CSearchResult.Total, w2CSearchResult.Skipped));
                }

                var w2C = Bus.Query<Data.Entities.W2C>(new W2CByIdQuery { Id = w2CSearchResult.W2Cs.First().Id });
                var history = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga { Id = w2C.Id });

                return Response.AsJson(new SuccessResponse<W2CModel, int, int, List<W2GetHistorySagaResult>>(this.Map<Data.Entities.W2C, W2CModel>(w2C), w2CSearchResult.Total, w2CSearchResult.Skipped, history));
            };

            /// <summary>
            /// Save W-2C
            /// </summary>
            Post["/c/save"] = _ =>
            {
                try
                {
                    string companyId = Request.Query.companyId;

                    // A blank Id means a new W-2C. That path starts from a fresh entity instead of
                    // querying the store.
                    var w2CEdited = Mapper.Map<W2CModel, Data.Entities.W2C>(this.Bind<W2CModel>());
                    var w2C = string.IsNullOrWhiteSpace(w2CEdited.Id) ? new Data.Entities.W2C() : Bus.Query<Data.Entities.W2C>(new W2CByIdQuery { Id = w2CEdited.Id });

                    // The serial number must be within one of the predefined ranges
                    w2CEdited.CompanyId = companyId;
                    // Unlike the W-2 save, the range check runs for every positive serial, even
                    // one that is unchanged.
                    if (w2CEdited.SerialNumber > 0)
                    {
                        var isWithinSerialNumberRanges = Bus.Query<bool>(new W2CSerialNumberInRangesQuery { CompanyId = companyId, SerialNumber = w2CEdited.SerialNumber });
                        if (!isWithinSerialNumberRanges)
                        {
                            return Response.AsJson(new ErrorResponse<string>("UI_W2_Message_SerialNumberOutOfRange"), HttpStatusCode.BadRequest);
                        }
                    }
                    // The serial number must not be already in use
                    if (!string.IsNullOrWhiteSpace(w2CEdited.Id) && w2CEdited.SerialNumber > 0 && w2C.SerialNumber != w2CEdited.SerialNumber)
                    {
                        var w2CBySerialNumber = Bus.Query<Data.Entities.W2C>(new W2CBySerialNumberQuery { CompanyId = companyId, SerialNumber = w2CEdited.SerialNumber });
                        if (w2CBySerialNumber != null && w2CBySerialNumber.Id != w2CEdited.Id)
                        {
                            return Response.AsJson(new ErrorResponse<string>("UI_W2_Message_SerialNumberAlreadyInUse"), HttpStatusCode.BadRequest);
                        }
                    }
                    // Copies the edited values onto either the loaded W-2C or the fresh instance.
                    Mapper.Map(w2CEdited, w2C);

                    Bus.Send(new W2CSaveCommand { W2C = w2C });
                    // The history is read after the save command, using the Id on the saved
                    // instance, and is returned next to it.
                    var history = Bus.Execute<List<W2GetHistorySagaResult>>(new W2GetHistorySaga { Id = w2C.Id });
                    return Response.AsJson(new SuccessResponse<W2CModel, List<W2GetHistorySagaResult>>(this.Map<Data.Entities.W2C, W2CModel>(w2C), history));
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Delete the forms intended by passed id's
            /// </summary>
            Post["/c/delete"] = _ =>
            {
                try
                {
                    string companyId = Request.Query.companyId;
                    // Only the posted Ids are used, in the same way as the W-2 delete route.
                    var w2CIds = this.Bind<List<W2CModel>>().Select(x => x.Id).ToList();
                    Bus.Send(new W2CDeleteFormsCommand { CompanyId = companyId, W2CIds = w2CIds });
                    // Runs between the delete command and the audit, matching the W-2 delete
                    // ordering.
                    Bus.Execute(new WaitForNonStaleIndexesSaga());
                    // The audit message lists the comma-joined W-2C ids.
                    Bus.Send(new AuditCommand { Message = string.Format("W-2cPR Delete Forms was executed for CompanyId: {0} and the following W2CsIds: {1} were deleted.", companyId, string.Join(",", w2CIds.Select(w2 => w2.ToString()).ToArray())) });

                    return HttpStatusCode.OK;
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Retrieves the W-2Cs according to the applied filters
            /// </summary>
            Put["/c/getList"] = _ =>
            {
                string companyId = Request.Query.companyId;
                // bypassSave follows the same parsing as in the W-2 list route: it defaults to
                // false and accepts only true or false text.
                bool byPassSavedParameters = Request.Query.bypassSave.HasValue ? Convert.ToBoolean(Request.Query.bypassSave.ToString()) : false;
                var pagingModel = this.Bind<W2PagingModel>();
                var w2CSagaResult = Bus.Execute<W2CSearchSagaResult>(new W2CSearchSaga { CompanyId = companyId, BypassSavingParameters = byPassSavedParameters, PagingModel = pagingModel });

                // Extra carries the total W-2C count, and the paging size and status are echoed
                // from the request.
                return new SuccessResponse<W2CModel, long, string>
                {
                    Collection = this.Map<List<W2CModel>>(w2CSagaResult.W2Cs),
                    Exist = true,
                    Extra = w2CSagaResult.Total,
                    PageSize = pagingModel.pageSize,
                    Status = pagingModel.status
                };
            };

            #endregion
        }
    }
}
