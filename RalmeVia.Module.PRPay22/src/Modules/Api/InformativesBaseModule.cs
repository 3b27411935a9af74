/*
 * Exposes the informative-return HTTP API as a Nancy module. Every route is registered in the
 * constructor under the RoutesConfig.ApiInformatives prefix, takes the company id from the query
 * string, and turns the request into queries, sagas or commands on the CQRS Bus. The list and
 * navigation routes share the same paging, status and sort parsing, and both strip an "Amended"
 * suffix from the form name before resolving the InformativeType. The save route binds the
 * concrete form class for the type and compares it with the stored form from GetOriginalI480. From
 * that it either saves in place, builds a new amended copy, or deletes and re-adds when the
 * contractor's SSN has changed. The company routes read the Company entity, copy a fixed set of
 * annual-information fields onto it, and save it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using NLog;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateForm;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public partial class InformativesBaseModule : NancyModule
    {
        /// <summary>
        /// Logger named "Server". Only the catch blocks of /createForms, /createFormsDefaultOptions
        /// and /companyInfo write to it; the other routes report errors only in the response.
        /// </summary>
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        /// <summary>
        /// The base call puts every route below under the RoutesConfig.ApiInformatives prefix. All
        /// handlers are lambdas registered here, so none of them run until Nancy dispatches a
        /// matching request.
        /// </summary>
        public InformativesBaseModule()
            : base(RoutesConfig.ApiInformatives)
        {
            #region Informatives

            // Returns one page of forms for a single informative type. A trailing "Amended" on the
            // {form} segment switches the search from the amended flag to the document type.
            Put["/getList/{form}"] = o =>
            {
                string companyId = Request.Query["companyId"];
                bool filterAmended = Request.Query["filterAmended"];
                string form = o.form;
                // Paging, status and order are read from the request body. companyId and
                // filterAmended come from the query string.
                var pagingModel = this.Bind<InformativePagingModel>();

                // A blank status means no status filter (All). Otherwise the text must be an exact
                // InformativeShowOptions member name, or Enum.Parse throws and, since there is no
                // try block here, the request fails.
                var showOptions = InformativeShowOptions.All;
                if (!string.IsNullOrEmpty(pagingModel.status))
                    showOptions = (InformativeShowOptions)Enum.Parse(typeof(InformativeShowOptions),
                        pagingModel.status);

                // Sorting defaults to Name when orderBy is blank, and the same exact-name rule
                // applies to InformativeSortOptions.
                var sortOptions = InformativeSortOptions.Name;
                if (!string.IsNullOrEmpty(pagingModel.orderBy))
                    sortOptions =
                        (InformativeSortOptions)Enum.Parse(typeof(InformativeSortOptions), pagingModel.orderBy);

                // The suffix is removed only for the type lookup. The unmodified form string still
                // drives the amended and document-type choices below.
                var informativeType = QueryHelper.GetInformativeType(form.Replace("Amended", string.Empty));

                // For a form without the suffix, the search filters on the amended flag (equal to
                // filterAmended) and not on document type. For a form ending in "Amended",
                // FilterByAmendedFlag is false, Amended is true, FilterByDocumentType is true and
                // DocumentType is Amended. As a result, that view lists only amended-document
                // forms whatever filterAmended says.
                var result = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = pagingModel,
                    InformativeType = informativeType,
                    FilterByAmendedFlag = !form.Contains("Amended"),
                    Amended = filterAmended || form.Contains("Amended"),
                    FilterByDocumentType = form.Contains("Amended"),
                    DocumentType = form.Contains("Amended") ? DocumentType.Amended : DocumentType.Original,
                    ShowOptions = showOptions,
                    SortOptions = sortOptions
                });

                // Extra carries the total match count, so the client can page through results
                // while Collection holds only the current page. PageSize and Status are echoed
                // back from the request.
                return new SuccessResponse<InformativeReturnBase, long, string>
                {
                    Collection = result.Informatives,
                    Exist = true,
                    Extra = result.Total,
                    PageSize = pagingModel.pageSize,
                    Status = pagingModel.status,
                };
            };

            // Loads one form by id together with its history. The form type comes from the "form"
            // query value with any "Amended" suffix removed.
            Post["/get"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                string id = Request.Query["id"];
                var form = QueryHelper.GetInformativeType(((string)Request.Query["form"]).Replace("Amended", string.Empty));

                var query = new InformativeByIdQuery
                {
                    Id = id,
                    CompanyId = companyId,
                    Form = form
                };

                var model = Bus.Query<InformativeModel>(query);
                // History is looked up by the Id of the loaded model rather than the raw query id,
                // so it follows whatever record InformativeByIdQuery resolved.
                var historySaga = Bus.Execute<List<InformativeGetHistorySagaResult>>(new InformativeGetHistorySaga
                {
                    Id = model.Id
                });

                // Only the Informative part of the model and the history list are sent back, as an
                // anonymous JSON object.
                return Response.AsJson(new { model.Informative, historySaga }, HttpStatusCode.OK);
            };

            // Starts form generation for a whole company and informative type. The two flags and
            // the amendment reason are passed unchanged to InformativesCreateFormsSaga.
            Post["/createForms"] = _ =>
            {
                try
                {
                    string companyId = Request.Query["companyId"];
                    InformativeType informativeType = QueryHelper.GetInformativeType((string)Request.Query["Form"]);
                    // Convert.ToBoolean on a string accepts only "True" or "False"
                    // (case-insensitive); any other text throws and is handled by the catch below.
                    bool createI480SPLessThan500 = Convert.ToBoolean((string)(Request.Query["CreateI480SPLessThan500"] ?? string.Empty));
                    bool allowMoreThan1500InA = Convert.ToBoolean((string)(Request.Query["AllowMoreThan1500InA"] ?? string.Empty));
                    string amendmentReason = Request.Query["AmendmentReason"] ?? string.Empty;

                    Bus.Execute(new InformativesCreateFormsSaga
                    {
                        CompanyId = companyId,
                        InformativeType = informativeType,
                        CreateI480SPLessThan500 = createI480SPLessThan500,
                        AllowMoreThan1500InA = allowMoreThan1500InA,
                        AmendmentReason = amendmentReason,
                    });

                    // On success a bare 200 is returned with no body, so the client has to reload
                    // the list to see the new forms.
                    return HttpStatusCode.OK;
                }
                catch (Exception e)
                {
                    // The exception type, message and stack trace are logged on separate lines.
                    // Only the message is returned to the client, as a 400.
                    _nlog.Error("Error thrown while creating form. {0}{1}:{0}{2}{0}{3}", Environment.NewLine, e.GetType().Name, e.Message, e.StackTrace);
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Rebuilds one existing form from the form sent in the body. The type of that form
            // chooses which saga rebuilds it, and either path is audited.
            Post["/recreateForms"] = _ =>
            {
                try
                {
                    string companyId = Request.Query["companyId"];
                    // The Application record supplies the working year. Its Year is converted with
                    // Convert.ToInt32, which is used only in the first branch.
                    var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                    var model = this.Bind<InformativeReturnBase>();

                    InformativeModel result;
                    // These seven types (6D, 6G, 7, 7A, 7B, 7C, 7D) are regenerated by form id and
                    // year. Every other type is regenerated per contractor using ContractorId from
                    // the bound form.
                    if (
                        model.InformativeType == InformativeType.I480_6D ||
                        model.InformativeType == InformativeType.I480_6G ||
                        model.InformativeType == InformativeType.I480_7 ||
                        model.InformativeType == InformativeType.I480_7A ||
                        model.InformativeType == InformativeType.I480_7B ||
                        model.InformativeType == InformativeType.I480_7C ||
                        model.InformativeType == InformativeType.I480_7D
                        )
                    {
                        result = Bus.Execute<InformativeModel>(new InformativeRecreateFormsSaga
                        {
                            CompanyId = companyId,
                            Id = model.Id,
                            InformativeType = model.InformativeType,
                            Year = Convert.ToInt32(application.Year)
                        });
                    }
                    else
                    {
                        result = Bus.Execute<InformativeModel>(new InformativesCreateFormsByContractorSaga()
                        {
                            CompanyId = companyId,
                            InformativeType = model.InformativeType,
                            InformativeId = model.Id,
                            ContractorId = model.ContractorId
                        });
                    }

                    // The audit command is sent only after the chosen saga has returned. A saga
                    // that throws skips the audit and goes straight to the 400 response.
                    Bus.Send(new AuditCommand
                    {
                        Message = string.Format("Informative Recreate Forms was executed for CompanyId: {0} and the following InformativeId: {1} was recreated.", companyId, model.Id)
                    });

                    return Response.AsJson(new
                    {
                        Informative = result.Informative,
                    }, HttpStatusCode.OK);
                }
                catch (Exception e)
                {
                    // Unlike /createForms, failures here are not logged; only the message is
                    // returned.
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Reports the company's stored defaults for the two create-forms options. The
            // null-conditional chain yields JSON nulls, not an error, when the company or any
            // nested section is missing.
            Get["/createFormsDefaultOptions"] = _ =>
            {
                try
                {
                    string companyId = Request.Query["companyId"];
                    var company = Bus.Query<Data.Entities.Company>(new CompanyQuery() { CompanyId = companyId });

                    return Response.AsJson(new
                    {
                        Allow4806AWithMoreThan1500 = company?.AnnualInformation?.InformativeReturns?.Allow4806AWithMoreThan1500,
                        Include4806AWithLessThan500 = company?.AnnualInformation?.InformativeReturns?.Include4806AWithLessThan500
                    }, HttpStatusCode.OK);
                }
                catch (Exception e)
                {
                    _nlog.Error("Error thrown in /createFormsDefaultOptions. {0}{1}:{0}{2}{0}{3}", Environment.NewLine, e.GetType().Name, e.Message, e.StackTrace);
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }

            };

            // Used for one-at-a-time navigation. It runs the same search as /getList but returns
            // only the first form of the requested page, plus the total and the skipped count.
            Put["/nav/{form}"] = o =>
            {
                string companyId = Request.Query["companyId"];
                bool filterAmended = Request.Query["filterAmended"];
                string form = o.form;
                var pagingModel = this.Bind<InformativePagingModel>();

                var showOptions = InformativeShowOptions.All;
                if (!string.IsNullOrEmpty(pagingModel.status))
                    showOptions = (InformativeShowOptions)Enum.Parse(typeof(InformativeShowOptions),
                        pagingModel.status);

                var sortOptions = InformativeSortOptions.Name;
                if (!string.IsNullOrEmpty(pagingModel.orderBy))
                    sortOptions =
                        (InformativeSortOptions)Enum.Parse(typeof(InformativeSortOptions), pagingModel.orderBy);

                var informativeType = QueryHelper.GetInformativeType(form.Replace("Amended", string.Empty));

                // Unlike /getList, this search always filters on the amended flag and never on
                // document type, even when {form} ends in "Amended". filterAmended alone decides
                // whether amended forms are shown.
                var result = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = pagingModel,
                    InformativeType = informativeType,
                    FilterByAmendedFlag = true,
                    Amended = filterAmended,
                    ShowOptions = showOptions,
                    SortOptions = sortOptions
                });

                // An empty page returns only the counts, with no data or history. The client can
                // use total and skipped to tell that it has moved past the end.
                if (result.Informatives.Count == 0)
                    return Response.AsJson(new
                    {
                        total = result.Total,
                        skipped = result.Skipped
                    });

                // The form is loaded with the suffix-stripped type, the same type used for the
                // search, so the id and the type stay consistent.
                var model = Bus.Query<InformativeModel>(new InformativeByIdQuery
                {
                    Id = result.Informatives.First().Id,
                    CompanyId = companyId,
                    Form = informativeType
                });

                var historySaga = Bus.Execute<List<InformativeGetHistorySagaResult>>(new InformativeGetHistorySaga
                {
                    Id = model.Id
                });


                return Response.AsJson(new
                {
                    data = model.Informative,
                    total = result.Total,
                    skipped = result.Skipped,
                    historySaga
                }, HttpStatusCode.OK);
            };

            // Saves an edited form of any of fourteen I480 types. The result depends on whether
            // the form has already been e-filed and whether the contractor's SSN changed.
            Post["/saveI480"] = o =>
            {
                try
                {
                    string companyId = Request.Query["companyId"];
                    InformativeType informativeType = QueryHelper.GetInformativeType(((string)Request.Query["form"]).Replace("Amended", string.Empty));
                    // When true, a filed form is saved in place instead of being turned into an
                    // amendment.
                    bool saveAddressChange = Request.Query["saveAddressChange"];

                    // Both variables are dynamic so one code path can handle every concrete form
                    // class. Property access and the calls below are bound at run time.
                    dynamic model;
                    dynamic result;
                    // Each case binds the body to the matching form class and fetches the stored
                    // version through GetOriginalI480. The stored version ends up in result and is
                    // compared with the edited model below.
                    switch (informativeType)
                    {
                        case InformativeType.I480_6A:
                            model = this.Bind<Informative4806A>();
                            result = GetOriginalI480<Informative4806A>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_6B:
                            model = this.Bind<Informative4806B>();
                            result = GetOriginalI480<Informative4806B>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_6C:
                            model = this.Bind<Informative4806C>();
                            result = GetOriginalI480<Informative4806C>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_6D:
                            model = this.Bind<Informative4806D>();
                            result = GetOriginalI480<Informative4806D>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_6G:
                            model = this.Bind<Informative4806G>();
                            result = GetOriginalI480<Informative4806G>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_6SP:
                            model = this.Bind<Informative4806SP>();
                            result = GetOriginalI480<Informative4806SP>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7:
                            model = this.Bind<Informative4807>();
                            result = GetOriginalI480<Informative4807>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7A:
                            model = this.Bind<Informative4807A>();
                            result = GetOriginalI480<Informative4807A>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7B:
                            model = this.Bind<Informative4807B>();
                            result = GetOriginalI480<Informative4807B>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7C:
                            model = this.Bind<Informative4807C>();
                            result = GetOriginalI480<Informative4807C>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7D:
                            model = this.Bind<Informative4807D>();
                            result = GetOriginalI480<Informative4807D>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7E:
                            model = this.Bind<Informative4807E>();
                            result = GetOriginalI480<Informative4807E>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7F:
                            model = this.Bind<Informative4807F>();
                            result = GetOriginalI480<Informative4807F>(model, companyId, informativeType);
                            break;
                        case InformativeType.I480_7G:
                            model = this.Bind<Informative4807G>();
                            result = GetOriginalI480<Informative4807G>(model, companyId, informativeType);
                            break;

                        // Any type not listed returns 400 before anything is bound, compared or
                        // saved.
                        default:
                            return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);
                    }

                    // The company always comes from the query string, overriding any CompanyId in
                    // the bound body.
                    model.CompanyId = companyId;
                    // A non-blank EFileConfirmationNumber marks a filed form. Such a form is not
                    // changed in place; it either goes through DeletedAdded (when the SSN differs)
                    // or is copied into a new amendment.
                    if (!string.IsNullOrWhiteSpace(model.EFileConfirmationNumber) && !saveAddressChange)
                    {
                        // If the edit changes the contractor's SSN, the form is handed to
                        // DeletedAdded with the stored version. The amendment fields below are
                        // never set in that case.
                        if (result.Contractor.SSN != model.Contractor.SSN)
                        {
                            DeletedAdded(result, informativeType, model);
                            return Response.AsJson(new { Informative = model }, HttpStatusCode.OK);
                        }

                        // A null Id, an empty confirmation number and serial number 0 make the
                        // edited form a new, unfiled record rather than an overwrite of the filed
                        // one.
                        model.Id = null;
                        model.EFileConfirmationNumber = "";
                        model.SerialNumber = 0;
                        model.DocumentType = DocumentType.Amended;
                        model.Amended = true;
                        // Amends links the new record back to the stored form it replaces.
                        // CreatedOn is given the same timestamp as AmendedDate.
                        model.Amends = result.Id;
                        model.AmendedBy = null;
                        model.AmendedDate = DateTime.Now;
                        model.AmendmentReason = "";
                        model.CreatedOn = model.AmendedDate;
                        // The first serial number carries along the amendment chain. Example:
                        // amending original serial 1001 gives OriginalSerialNumber 1001; amending
                        // that amendment (Amended true, OriginalSerialNumber 1001) gives 1001
                        // again, not the amendment's own serial number.
                        model.OriginalSerialNumber = result.Amended ? result.OriginalSerialNumber : result.SerialNumber;

                        // Amended = true goes into the command together with the form.
                        Bus.Send(new InformativeSaveCommand
                        {
                            Form = model,
                            InformativeType = informativeType,
                            Amended = true
                        });
                        // The response returns the model exactly as built above.
                        return Response.AsJson(new { Informative = model }, HttpStatusCode.OK);
                    }

                    // Also set before the filed-form branch, so amendments built above use the
                    // query CompanyId as well.
                    model.CompanyId = companyId;

                    // This point covers unfiled forms, and filed forms saved with
                    // saveAddressChange. If an amendment's SSN has changed, the amendment is
                    // deleted and rebuilt from the form it amends instead of being saved over.
                    if (result.Contractor.SSN != model.Contractor.SSN && model.Amended)
                    {
                        // The delete command takes a list, so the single amendment id is wrapped
                        // in a one-element list.
                        var ids = new List<string>();
                        ids.Add(model.Id);

                        Bus.Send(new InformativesDeleteFormsCommand
                        {
                            CompanyId = companyId,
                            Form = informativeType,
                            Ids = ids,
                        });

                        // Loads the form named by model.Amends, the form this amendment replaced,
                        // so its data can be carried into the re-added record.
                        var result2 = Bus.Query<InformativeModel>(new InformativeByIdQuery
                        {
                            Id = model.Amends,
                            CompanyId = companyId,
                            Form = informativeType
                        });

                        dynamic entity;
                        // Covers the same fourteen types as the binding switch above. Each case
                        // maps the loaded form into its concrete class so that entity.Data and
                        // DeletedAdded get the right type.
                        switch (informativeType)
                        {
                            case InformativeType.I480_6A:
                                entity = this.Map<Informative4806A>(result2.Informative);
                                break;
                            case InformativeType.I480_6B:
                                entity = this.Map<Informative4806B>(result2.Informative);
                                break;
                            case InformativeType.I480_6C:
                                entity = this.Map<Informative4806C>(result2.Informative);
                                break;
                            case InformativeType.I480_6D:
                                entity = this.Map<Informative4806D>(result2.Informative);
                                break;
                            case InformativeType.I480_6G:
                                entity = this.Map<Informative4806G>(result2.Informative);
                                break;
                            case InformativeType.I480_6SP:
                                entity = this.Map<Informative4806SP>(result2.Informative);
                                break;
                            case InformativeType.I480_7:
                                entity = this.Map<Informative4807>(result2.Informative);
                                break;
                            case InformativeType.I480_7A:
                                entity = this.Map<Informative4807A>(result2.Informative);
                                break;
                            case InformativeType.I480_7B:
                                entity = this.Map<Informative4807B>(result2.Informative);
                                break;
                            case InformativeType.I480_7C:
                                entity = this.Map<Informative4807C>(result2.Informative);
                                break;
                            case InformativeType.I480_7D:
                                entity = this.Map<Informative4807D>(result2.Informative);
                                break;
                            case InformativeType.I480_7E:
                                entity = this.Map<Informative4807E>(result2.Informative);
                                break;
                            case InformativeType.I480_7F:
                                entity = this.Map<Informative4807F>(result2.Informative);
                                break;
                            case InformativeType.I480_7G:
                                entity = this.Map<Informative4807G>(result2.Informative);
                                break;
                            default:
                                return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);
                        }

                        // The edited model takes the Data of the amended form before DeletedAdded
                        // is called. The other edited fields, including the new SSN, are kept.
                        model.Data = entity.Data;

                        DeletedAdded(entity, informativeType, model);

                        return Response.AsJson(new { Informative = model }, HttpStatusCode.OK);
                    }

                    // The plain save path applies when the form is not filed (or saveAddressChange
                    // is set) and neither SSN-change branch returned.
                    Bus.Send(new InformativeSaveCommand
                    {
                        Form = model,
                        InformativeType = informativeType
                    });

                    // Mapper.Map(model, result) copies the saved values onto the stored object and
                    // returns it. The response therefore holds the stored form updated with the
                    // edits.
                    return Response.AsJson(new { Informative = Mapper.Map(model, result) }, HttpStatusCode.OK);
                }
                catch (Exception e)
                {
                    // Errors here, including failures to bind the dynamic members, become a 400
                    // carrying the exception message and are not logged.
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Deletes the listed forms of one type. The ids and the form type come from the
            // request body.
            Post["/delete"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var model = this.Bind<EFileConfirmationNumberManagementModel>();
                InformativeType informativeType;

                //Converting the form coming from backbone to informative type Enum & validating it.
                if (!Enum.TryParse(model.FormType.Replace("Amended", string.Empty), out informativeType))
                {
                    // Enum.TryParse needs the text, after "Amended" is removed, to be an
                    // InformativeType member name with matching case (or a numeric value). It does
                    // not go through QueryHelper.GetInformativeType as the other routes do.
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);
                }

                Bus.Send(new InformativesDeleteFormsCommand
                {
                    CompanyId = companyId,
                    Form = informativeType,
                    Ids = model.Ids,
                });

                // A bare 200 with no body is returned; any exception from the command is not
                // caught here.
                return HttpStatusCode.OK;
            };

            // Same form-type validation as /delete, but the listed forms have their deleted state
            // toggled instead of being removed.
            Post["/toggleDeleteSelected"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var model = this.Bind<EFileConfirmationNumberManagementModel>();
                InformativeType informativeType;

                //Converting the form coming from backbone to informative type Enum & validating it.
                if (!Enum.TryParse(model.FormType.Replace("Amended", string.Empty), out informativeType))
                {
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);
                }

                //Toggle Delete for all the 480 selected in the list.
                Bus.Send(new InformativesToggleDeletedCommand
                {
                    CompanyId = companyId,
                    Form = informativeType,
                    Ids = model.Ids,
                });

                return HttpStatusCode.OK;
            };

            // Returns only the AnnualInformation section of the company, after mapping the entity
            // into the edit model.
            Get["/annualInformation"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var model = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                // A missing company gives a 400, not a 404.
                if (model == null)
                    return Response.BadRequestAsJson("Company not found");

                var company = this.Map<CompanyEditModel>(model);

                return Response.AsJson(new
                {
                    AnnualInformation = company.AnnualInformation
                }, HttpStatusCode.OK);
            };

            // Updates selected annual-information fields of a company from the edit model in the
            // body. The stored entity is changed field by field, so any field not copied below
            // keeps its stored value.
            Post["/companyInfo"] = _ =>
            {
                try
                {
                    string companyId = Request.Query["companyId"];
                    var model = Bus.Query<Company>(new CompanyQuery()
                    {
                        CompanyId = companyId
                    });

                    if (model == null)
                        return Response.BadRequestAsJson("Company not found");

                    // The body gives only the incoming values; the stored model loaded above is
                    // what gets saved.
                    var company = this.Bind<CompanyEditModel>();

                    // A company without InformativeReturns gets a new one with empty
                    // SerialNumbers, so the assignments below have a target. IRSDepartment gets no
                    // such default.
                    if(model.AnnualInformation.InformativeReturns == null)
                    {
                        model.AnnualInformation.InformativeReturns = new InformativeReturns()
                        {
                            SerialNumbers = new InformativeSerialNumbers()
                        };
                    }

                    // A body without AnnualInformation or its InformativeReturns section throws
                    // here. The catch then logs it and returns a 400.
                    model.AnnualInformation.InformativeReturns.CompanyName = company.AnnualInformation.InformativeReturns.CompanyName;
                    model.AnnualInformation.InformativeReturns.Preparer = company.AnnualInformation.InformativeReturns.Preparer;
                    model.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId = company.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId;
                    model.AnnualInformation.IRSDepartment.EmploymentCode = company.AnnualInformation.IRSDepartment.EmploymentCode;
                    model.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator;
                    // The address is converted from AddressModel to the Address entity type rather
                    // than assigned directly.
                    model.AnnualInformation.InformativeReturns.Address = this.Map<AddressModel, Address>(company.AnnualInformation.InformativeReturns.Address);
                    model.AnnualInformation.IRSDepartment.OtherEINUsed = company.AnnualInformation.IRSDepartment.OtherEINUsed;
                    model.AnnualInformation.InformativeReturns.PrintSignatureDate = company.AnnualInformation.InformativeReturns.PrintSignatureDate;
                    model.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation;
                    model.AnnualInformation.InformativeReturns.FirstName = company.AnnualInformation.InformativeReturns.FirstName;
                    model.AnnualInformation.InformativeReturns.MiddleName = company.AnnualInformation.InformativeReturns.MiddleName;
                    model.AnnualInformation.InformativeReturns.LastName = company.AnnualInformation.InformativeReturns.LastName;
                    model.AnnualInformation.InformativeReturns.SecondLastName = company.AnnualInformation.InformativeReturns.SecondLastName;

                    // The whole updated entity is saved, not only the copied fields.
                    Bus.Send(new CompanySaveCommand
                    {
                        Company = model,
                    });

                    // The reply maps the saved entity back to CompanyEditModel, so the client sees
                    // the stored values rather than its own request.
                    return Response.AsJson(this.Map<Company, CompanyEditModel>(model), HttpStatusCode.OK);
                }
                catch (Exception e)
                {
                    // Logged in the same multi-line format as /createForms before the message is
                    // returned as a 400.
                    _nlog.Error("Error thrown in /companyInfo. {0}{1}:{0}{2}{0}{3}", Environment.NewLine, e.GetType().Name, e.Message, e.StackTrace);
                    return Response.AsJson(new { Message = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            #endregion
        }
    }
}
