/*
 * Serves the HTTP endpoints for a company's informative return forms: listing them, creating them,
 * toggling their deleted state, and reading or saving the company's informative-return settings.
 * Each handler reads companyId from the query string, binds or parses the rest of its input, and
 * hands the work to the bus as a query, command or saga. The list and delete-toggle handlers get
 * the base form type by removing "Amended" from the form name. The settings handlers load the
 * company with CompanyQuery, change its annual information and store it with CompanySaveCommand.
 * Some handlers catch exceptions, log them and answer 400 with the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using NLog;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class InformativesBaseModule : NancyModule
    {
        /// <summary>
        /// Logger named "Server", used by every handler here that catches an exception.
        /// </summary>
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        /// <summary>
        /// All routes are registered in the constructor and are relative to the
        /// RoutesConfig.ApiInformatives base path.
        /// </summary>
        public InformativesBaseModule()
            : base(RoutesConfig.ApiInformatives)
        {
            #region List Informatives

            // The paging, filter and sort options come from the bound request body, and the form
            // name comes from the route segment.
            Put["/getList/{form}"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var form = (string)_.form;

                var model = this.Bind<InformativePagingModel>();

                var informativeShowOption = InformativeShowOptions.All;

                // A missing or empty status keeps the All default. Otherwise Enum.Parse must match
                // an InformativeShowOptions name exactly, because this overload is case-sensitive,
                // and it throws ArgumentException for unknown text. This handler has no catch.
                if (!string.IsNullOrEmpty(model.status))
                {
                    informativeShowOption = (InformativeShowOptions)Enum.Parse(typeof(InformativeShowOptions), model.status);
                }

                var informativeSortOption = InformativeSortOptions.Name;

                // The same rule applies to orderBy. When it is empty, results are sorted by Name.
                if (!string.IsNullOrEmpty(model.orderBy))
                {
                    informativeSortOption = (InformativeSortOptions)Enum.Parse(typeof(InformativeSortOptions), model.orderBy);
                }

                // For example, a form of "W2Amended" passes "W2" here, and the Amended flag below
                // becomes true because the original name contains "Amended".
                var informativeType = QueryHelper.GetInformativeType(form.Replace("Amended", string.Empty));

                // FilterByAmendedFlag is always true on this route, so the query always receives
                // the amended or non-amended choice taken from the form name.
                var result = Bus.Query<InformativesSearchQueryResult>(new InformativesSearchQuery
                {
                    CompanyId = companyId,
                    PagingModel = model,
                    InformativeType = informativeType,
                    FilterByAmendedFlag = true,
                    Amended = (form.Contains("Amended")),
                    ShowOptions = informativeShowOption,
                    SortOptions = informativeSortOption
                });

                // Extra carries the total match count for paging. Status echoes the raw requested
                // status string, which can be null.
                return new SuccessResponse<InformativeReturnBase, long, string>
                {
                    Collection = result.Informatives,
                    Exist = true,
                    Extra = result.Total,
                    PageSize = model.pageSize,
                    Status = model.status
                };
            };

            #endregion

            #region Create informative forms

            // The options come from the query string. The saga does the creation work, and a
            // success returns 200 with no body.
            Post["/createForms"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var informativeType = QueryHelper.GetInformativeType((string)Request.Query.Form);

                    // Convert.ToBoolean accepts only "True" or "False", in any case. Any other
                    // text, including the empty fallback, throws FormatException, which the catch
                    // below turns into a 400 response.
                    var createALessthan500 = Convert.ToBoolean((string)(Request.Query.CreateALessThan500 ?? string.Empty));

                    var allowMoreThan1500Amount = Convert.ToBoolean((string)(Request.Query.AllowMoreThan1500InA ?? string.Empty));

                    var amendmentReason = (string)(Request.Query.AmendmentReason ?? string.Empty);

                    Bus.Execute(new InformativesCreateFormsSaga
                    {
                        CompanyId = companyId,
                        InformativeType = informativeType,
                        CreateALessThan500 = createALessthan500,
                        AllowMoreThan1500InA = allowMoreThan1500Amount,
                        AmendmentReason = amendmentReason
                    });

                    return (HttpStatusCode)200;
                }
                catch (Exception exception)
                {
                    // In the log format, {0} is a newline, followed by the exception type name,
                    // its message and its stack trace.
                    _nlog.Error("Error thrown while creating form. {0}{1}:{0}{2}{0}{3}", Environment.NewLine, exception.GetType().Name, exception.Message, exception.StackTrace);
                    return Response.AsJson(new { error = exception.Message }, HttpStatusCode.BadRequest);
                }
            };

            #endregion

            #region Create informative forms default options

            // Because of the null-conditional chain, a missing company or missing annual or
            // informative sections produces null fields in the JSON rather than an error.
            Get["/createFormsDefaultOptions"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var company = Bus.Query<Company>(new CompanyQuery
                    {
                        CompanyId = companyId
                    });

                    return Response.AsJson(new
                    {
                        allowMoreThan1500 = company?.AnnualInformation?.InformativeReturns?.Allow4806AWithMoreThan1500,
                        includeLessThan500 = company?.AnnualInformation?.InformativeReturns?.Include4806AWithLessThan500
                    }, HttpStatusCode.OK);
                }
                catch (Exception exception)
                {
                    _nlog.Error("Error thrown in /createFormsDefaultOptions. {0}{1}:{0}{2}{0}{3}", Environment.NewLine, exception.GetType().Name, exception.Message, exception.StackTrace);
                    return Response.AsJson(new { error = exception.Message }, HttpStatusCode.BadRequest);
                }
            };
            #endregion

            #region Toggle Deleted Informatives

            // Toggles the deleted state of the selected forms. Enum.TryParse does not throw, so an
            // unknown form name returns a 400 response instead. "Amended" is removed first, so the
            // command gets only the base type and nothing marks it as amended.
            Post["/toggleDeleteSelected"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var model = this.Bind<EFileConfirmationNumberManagementModel>();

                InformativeType informativeType;

                if (!Enum.TryParse(model.FormType.Replace("Amended", string.Empty), out informativeType))
                {
                    return Response.AsJson(new { error = "Unable to determine the form." }, HttpStatusCode.BadRequest);
                }

                // Passes the bound Ids list through unchanged, together with the company and form
                // type.
                Bus.Send(new InformativesToggleDeletedCommand
                {
                    CompanyId = companyId,
                    Form = informativeType,
                    Ids = model.Ids
                });

                return (HttpStatusCode)200;
            };

            #endregion

            #region Company Informative Returns

            // Maps the whole company to the edit model but returns only its AnnualInformation
            // part. An unknown company id gets a 400 response.
            Get["/annualInformation"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found");
                }

                var companyModel = this.Map<CompanyEditModel>(company);

                return Response.AsJson(new { annualInformation = companyModel.AnnualInformation }, HttpStatusCode.OK);
            };

            // Read-modify-write: only the fields copied below are taken from the posted model.
            // Every other company field keeps its stored value when the company is saved.
            Post["/companyInfo"] = _ =>
            {
                try
                {
                    var companyId = (string)Request.Query["companyId"];

                    var company = Bus.Query<Company>(new CompanyQuery
                    {
                        CompanyId = companyId
                    });

                    if (company == null)
                    {
                        return Response.BadRequestAsJson("Company not found");
                    }

                    var vm = this.Bind<CompanyEditModel>();

                    // Creates the informative-returns section, with an empty serial-number holder,
                    // the first time it is saved, so the assignments below have a target.
                    if (company.AnnualInformation.InformativeReturns == null)
                    {
                        company.AnnualInformation.InformativeReturns = new InformativeReturns
                        {
                            SerialNumbers = new InformativeSerialNumbers()
                        };
                    }

                    company.AnnualInformation.InformativeReturns.CompanyName = vm.AnnualInformation.InformativeReturns.CompanyName;
                    company.AnnualInformation.InformativeReturns.Preparer = vm.AnnualInformation.InformativeReturns.Preparer;
                    company.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId = vm.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId;
                    company.AnnualInformation.W2AccessCode = vm.AnnualInformation.W2AccessCode;
                    company.AnnualInformation.IRSDepartment.EmploymentCode = vm.AnnualInformation.IRSDepartment.EmploymentCode;
                    company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator = vm.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator;
                    // Converts the posted address from the model type to the entity type before
                    // storing it.
                    company.AnnualInformation.InformativeReturns.Address = this.Map<AddressModel, Address>(vm.AnnualInformation.InformativeReturns.Address);
                    company.AnnualInformation.IRSDepartment.OtherEINUsed = vm.AnnualInformation.IRSDepartment.OtherEINUsed;
                    company.AnnualInformation.InformativeReturns.PrintSignatureDate = vm.AnnualInformation.InformativeReturns.PrintSignatureDate;

                    // The company is sent for saving before the response is built, so the returned
                    // JSON shows the values that were just saved.
                    Bus.Send(new CompanySaveCommand
                    {
                        Company = company
                    });

                    return Response.AsJson(this.Map<Company, CompanyEditModel>(company), HttpStatusCode.OK);
                }
                catch (Exception exception)
                {
                    _nlog.Error("Error thrown in /companyInfo. {0}{1}:{0}{2}{0}{3}", Environment.NewLine, exception.GetType().Name, exception.Message, exception.StackTrace);
                    return Response.AsJson(new { error = exception.Message }, HttpStatusCode.BadRequest);
                }
            };

            #endregion
        }
    }
}
