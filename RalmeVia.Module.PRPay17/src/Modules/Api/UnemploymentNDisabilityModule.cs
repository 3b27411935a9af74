/*
 * Serves one company's quarterly unemployment and disability insurance form over HTTP. It loads or
 * builds a two-slot model (slot 0 regular, slot 1 agriculture), recalculates totals, saves the
 * slot of the chosen employee type, and produces a blank or filled PDF, an employee detail list
 * report and an e-file text export. Every route reaches stored data only through Bus queries,
 * sagas and commands, and converts between entities and UI view models with Map. The save and
 * totals routes refuse to work when the quarter is locked. The PDF, detail list and e-file routes
 * all take the id of a stored form, which the save route returns as FormId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Transactions;
using FluentValidation;
using FluentValidation.Results;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging.Formatters;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Export;
using RalmeVia.Module.PRPay17.Export.Builders;
using RalmeVia.Module.PRPay17.Export.EfileValidation;
using RalmeVia.Module.PRPay17.IoCConfig;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.DaycareArrears;
using RalmeVia.Module.PRPay17.ModuleConfig;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Module.PRPay17.Validators;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.DataMapper;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Has no fields. All routes are registered in the constructor under the base path taken from
    /// RoutesConfig, and the injected exporter is used only by the /digitalFile closure.
    /// </summary>
    public class UnemploymentNDisabilityModule : NancyModule
    {
        public UnemploymentNDisabilityModule(TextExporter exporter)
            : base(RoutesConfig.Instance.ApiUnemploynDisab)
        {
            // The quarter comes from the route segment and companyId from the query string. With
            // no stored form, the response carries only company info and a Form array whose two
            // slots are null. With a stored form, the response carries its stored company info,
            // refreshed against the live company.
            Get["/q/{quarter}"] = _ =>
            {
                string companyId = Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery()
                                                    {
                                                        CompanyId = companyId
                                                    });

                // Company is checked first because both branches below read its fields.
                if (company == null)
                    return Response.BadRequestAsJson("Company not found.");

                var model = new UnemploymentAndDisabilityUIModel();
                model.EmployeeType = EmployeeType.Regular;
                model.Quarter = _.quarter;
                // Slot 0 is the regular form and slot 1 the agriculture form; every route in this
                // module keeps that order.
                model.Form = new UnemploymentAndDisabilityViewModel[2];

                // A null result is treated as no form saved yet for this company and quarter.
                var result = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery()
                {
                    CompanyId = companyId,
                    Quarter = _.quarter
                }); ;

                var application = Bus.Query<Application>(new ApplicationQuery());
                // Year comes from the application settings rather than from any stored form.
                model.Year = int.Parse(application.Year);

                if (result == null)
                {
                    model.CompanyInformation = this.Map<UnemploymentAndDisabilityCompanyInfoModel>(company);
                    // Picks the first contact flagged as the default contact.
                    var defaultContact = company.Contacts.FirstOrDefault(x => x.IsDefaultContact);

                    model.CompanyInformation.Contact = this.Map<CompanyContactModel>(defaultContact);
                    // A missing SystemSetup is read as false.
                    model.CompanyInformation.PrintDateOnForms = (application.SystemSetup != null && application.SystemSetup.PrintDateOnForms) ? true : false;
                    return Response.AsJson(model);
                }
                else
                {
                    model.FormId = result.Id;
                    model.Submitted = result.Submitted;
                    // Stored company info is the base, but name and EIN are replaced with the live
                    // company values, so a rename shows without resaving. Address and account
                    // fields keep their stored values and are only compared below.
                    model.CompanyInformation = this.Map<UnemploymentAndDisabilityCompanyInfoModel>(result.CompanyInformation);
                    //Dynamicly Update Company Information
                    model.CompanyInformation.CompanyName = company.Name;
                    model.CompanyInformation.EIN = company.EIN;
                    model.CompanyInformation.AddressChange = HasAddressChange(company, model.CompanyInformation);
                    // An address change alone is enough to mark the information as different.
                    model.CompanyInformation.HasDifferentCompanyInformation = HasDifferentCompanyInformation(company, model.CompanyInformation) || model.CompanyInformation.AddressChange ;
                    return Response.AsJson(model);
                }


            };

            // Rebuilds the two-slot model from the posted model and saves nothing. Without a
            // stored form it returns freshly calculated forms or placeholders. With one, it merges
            // the stored user-entered amounts and flags into recalculated or posted forms, then
            // recomputes totals for both slots.
            Post["/form"] = _ =>
            {
                var model = this.Bind<UnemploymentAndDisabilityUIModel>();

                var dbModel = Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery()
                                                {
                                                    CompanyId = model.CompanyId,
                                                    Quarter = model.Quarter
                                                });

                // Company info posted by the client, not the stored copy, drives every calculation
                // below.
                var companyInfo = this.Map<UnemploymentAndDisabilityCompanyInfo>(model.CompanyInformation);

                var calculate = new CalculateUnemploymentAndDisability();

                // Each branch below replaces these initial values.
                UnemploymentAndDisability regularForm = new UnemploymentAndDisability(), agricultureForm = new UnemploymentAndDisability();

                if (dbModel == null)
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    // The first element of the returned range is taken as the quarter start; its
                    // year and months fill any placeholder below.
                    var datesRange = DatesUtil.GetQuarterStartEndDates(model.Quarter, application.Year);
                    var quarterStart = datesRange[0];

                    regularForm = calculate.GetRegularForm(companyInfo, model.Quarter);
                    agricultureForm = calculate.GetAgricultureForm(companyInfo, model.Quarter);

                    // A null calculation result is swapped for a placeholder that holds only
                    // company, quarter, year and months, so both slots map to non-null view
                    // models.
                    var response = new[]
                                               {
                                                   (regularForm == null) ? new UnemploymentAndDisability
                                                                           {
                                                                               CompanyId = companyInfo.CompanyId,
                                                                               Months = calculate.GetMonths(quarterStart),
                                                                               Quarter = model.Quarter,
                                                                               Year = quarterStart.Year,
                                                                               CompanyInformation = companyInfo
                                                                           } : regularForm,
                                                   (agricultureForm == null) ? new UnemploymentAndDisability
                                                                               {
                                                                                   CompanyId = companyInfo.CompanyId,
                                                                                   Months = calculate.GetMonths(quarterStart),
                                                                                   Quarter = model.Quarter,
                                                                                   Year = quarterStart.Year,
                                                                                   CompanyInformation = companyInfo
                                                                               } : agricultureForm
                                               };

                    // With no stored form to say otherwise, the type is reported as Regular.
                    model = new UnemploymentAndDisabilityUIModel
                            {
                                EmployeeType = EmployeeType.Regular,
                                Quarter = model.Quarter,
                                Year = model.Year,
                                CompanyId = companyInfo.CompanyId,
                                CompanyInformation = model.CompanyInformation,
                                Form = new[]
                                       {
                                           this.Map<UnemploymentAndDisabilityViewModel>(response[0]),
                                        this.Map<UnemploymentAndDisabilityViewModel>(response[1])
                                       }
                            };

                    // After mapping, both slots are pointed at the posted company info object.
                    model.Form[0].CompanyInformation = model.CompanyInformation;
                    model.Form[1].CompanyInformation = model.CompanyInformation;

                    return Response.AsJson(model);
                }

                //Loosed reference
                dbModel.CompanyInformation = companyInfo;

                //Default values
                regularForm = new UnemploymentAndDisability { CompanyInformation = companyInfo };
                // These defaults survive only for the stored form's own type, where recalculation
                // falls back to them with ??.
                agricultureForm = new UnemploymentAndDisability { CompanyInformation = companyInfo };

                // The saga's result triggers recalculation the same way the client's
                // ResetEmployees flag does. Unlike that flag, it does not discard the stored
                // employee total.
                bool resetToBase = Bus.Execute<bool>(new UnemploymentAndDisabilityExecutionRequiredSaga
                                                {
                                                    CompanyId = model.CompanyId,
                                                    Quarter = model.Quarter
                                                });

                // The stored EmployeeType decides which slot is the persisted one. For example,
                // with a stored Regular form, no reset and a posted Form[1], slot 0 becomes the
                // stored entity and slot 1 is mapped from the client's agriculture form.
                if (dbModel.EmployeeType == EmployeeType.Regular)
                {
                    if (resetToBase || model.ResetEmployees)
                        regularForm = calculate.GetRegularForm(companyInfo, model.Quarter) ?? regularForm;
                    else
                        regularForm = dbModel;

                    // Credits, checks and report flags always come from the stored form, even when
                    // the employee figures were recalculated; when no reset happened these are
                    // self-assignments.
                    regularForm.AmountOfCreditUnemployment = dbModel.AmountOfCreditUnemployment;
                    regularForm.AmountOfCreditDisability = dbModel.AmountOfCreditDisability;
                    regularForm.AmountOfCheckUnemployment = dbModel.AmountOfCheckUnemployment;
                    regularForm.AmountOfCheckDisability = dbModel.AmountOfCheckDisability;
                    regularForm.SuplementaryReport = dbModel.SuplementaryReport;
                    regularForm.WagesSentOnMagneticMedia = dbModel.WagesSentOnMagneticMedia;
                    regularForm.PrintYourOwnCustomAtachment = dbModel.PrintYourOwnCustomAtachment;
                    regularForm.Amended = dbModel.Amended;

                    // The agriculture slot is not the stored one here. It is recalculated on any
                    // reset or when the client sent none, and otherwise taken from the client.
                    if (resetToBase || model.ResetEmployees || model.Form[1] == null)
                        agricultureForm = calculate.GetAgricultureForm(companyInfo, model.Quarter);
                    else
                        agricultureForm = this.Map<UnemploymentAndDisability>(model.Form[1]);

                    // The stored employee count is kept unless the client asked to reset
                    // employees; a saga-triggered reset alone leaves it in place.
                    if (!model.ResetEmployees)
                        regularForm.TotalQuarterEmployees = dbModel.TotalQuarterEmployees;
                }
                else //Agriculture
                {
                    // Mirror of the regular branch, with the agriculture slot as the stored one.
                    if (resetToBase || model.ResetEmployees)
                        agricultureForm = calculate.GetAgricultureForm(companyInfo, model.Quarter) ?? agricultureForm;
                    else
                        agricultureForm = dbModel;

                    agricultureForm.AmountOfCreditUnemployment = dbModel.AmountOfCreditUnemployment;
                    agricultureForm.AmountOfCreditDisability = dbModel.AmountOfCreditDisability;
                    agricultureForm.AmountOfCheckUnemployment = dbModel.AmountOfCheckUnemployment;
                    agricultureForm.AmountOfCheckDisability = dbModel.AmountOfCheckDisability;
                    agricultureForm.SuplementaryReport = dbModel.SuplementaryReport;
                    agricultureForm.WagesSentOnMagneticMedia = dbModel.WagesSentOnMagneticMedia;
                    agricultureForm.PrintYourOwnCustomAtachment = dbModel.PrintYourOwnCustomAtachment;
                    agricultureForm.Amended = dbModel.Amended;

                    // The regular slot is not stored here, so it follows the same
                    // recalculate-or-take-from-client rule as the agriculture slot above.
                    if (resetToBase || model.ResetEmployees || model.Form[0] == null)
                        regularForm = calculate.GetRegularForm(companyInfo, model.Quarter);
                    else
                        regularForm = this.Map<UnemploymentAndDisability>(model.Form[0]);

                    if (!model.ResetEmployees)
                        agricultureForm.TotalQuarterEmployees = dbModel.TotalQuarterEmployees;
                }

                // Totals are recomputed on whatever each slot ended up holding: stored,
                // recalculated or posted.
                regularForm = CalculateUnemploymentAndDisability.GetRegularTotals(regularForm);
                agricultureForm = CalculateUnemploymentAndDisability.GetAgricultureTotals(agricultureForm);

                // A zero stored EmployeeType counts as unset and is reported as Regular.
                model = new UnemploymentAndDisabilityUIModel
                               {
                                   FormId = dbModel.Id,
                                   Submitted = dbModel.Submitted,
                                   CompanyInformation = model.CompanyInformation,
                                   CompanyId = model.CompanyInformation.CompanyId,
                                   EmployeeType = dbModel.EmployeeType == 0 ? EmployeeType.Regular : dbModel.EmployeeType,
                                   Quarter = model.Quarter,
                                   Year = model.Year,
                                   Form = new[]
                                                      {
                                                          this.Map<UnemploymentAndDisabilityViewModel>(regularForm),
                                                          this.Map<UnemploymentAndDisabilityViewModel>(agricultureForm)
                                                      }
                               };

                // A slot whose company info has an empty EIN is given the posted company info
                // instead.
                if (string.IsNullOrEmpty(model.Form[0].CompanyInformation.EIN))
                    model.Form[0].CompanyInformation = model.CompanyInformation;

                if (string.IsNullOrEmpty(model.Form[1].CompanyInformation.EIN))
                    model.Form[1].CompanyInformation = model.CompanyInformation;

                return Response.AsJson(model);
            };


            // Saves only the slot that matches the posted EmployeeType and discards the other
            // slot. Returns the posted model with FormId taken from the entity after the save,
            // using status 203.
            Post["/"] = _ =>
            {
                var model = this.Bind<UnemploymentAndDisabilityUIModel>();

                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter
                });

                if (isQuarterLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                var form = (model.EmployeeType == EmployeeType.Regular) ? model.Form[0] : model.Form[1];
                // FormId is copied onto the form so the mapped entity carries the stored id for
                // the save command.
                form.Id = model.FormId;

                var dbModel = this.Map<UnemploymentAndDisability>(form);
                dbModel.CompanyInformation = this.Map<UnemploymentAndDisabilityCompanyInfo>(model.CompanyInformation);
                // Submitted and company info come from the top-level model, not from the form
                // slot.
                dbModel.Submitted = model.Submitted;
                // Zero means unset and becomes Regular, the same rule POST /form applies.
                dbModel.EmployeeType = dbModel.EmployeeType == 0 ? EmployeeType.Regular : dbModel.EmployeeType;

                var command = new UnemploymentAndDisabilitySaveCommand
                {
                    UnemploymentAndDisability = dbModel
                };

                Bus.Send(command);

                // dbModel.Id is read after Send, so the client receives whatever id the entity
                // holds once the command has run.
                model.FormId = dbModel.Id;

                return Response.AsJson(model, HttpStatusCode.NonAuthoritativeInformation);
            };

            // Serves the blank form template from the Pdf folder beside the assembly, under the
            // same download name in both branches.
            Get["/pdf"] = _ =>
            {
                var forceDownload = (bool) Request.Query["forceDownload"];

                //Watermark Logic
                var saga = new ShouldShowWatermarksSaga()
                {
                    Application = RalmeVia.Config.ModuleConfig.GetModuleConfigCurrent().Name
                };
                // The watermark saga is keyed by the current module's configured name.
                if (Bus.Execute<bool>(saga))
                {
                    // When a watermark is required, the template is filled with nothing but the
                    // watermark.
                    var separateModel = new WatermarkEmptyPdf()
                    {
                        HasWatermark = true,
                    };
                    var output = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\UnempAndDisab.pdf",
                                WatermarkEmptyPdfMapping.GetMaps(separateModel),
                                true,
                                false);
                    var strm = new MemoryStream(output.PdfData);
                    return new FileResponse(() => strm, "application/pdf",
                        "LocalUnemploymentAndDisability_blank.pdf", forceDownload);
                }
                else
                {
                    // Without a watermark, the template file bytes are returned unchanged.
                    return new FileResponse(
                        () => new MemoryStream(System.IO.File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\UnempAndDisab.pdf")),
                        "application/pdf",
                        "LocalUnemploymentAndDisability_blank.pdf", forceDownload);
                }
            };

            // Builds a PDF detail list of employees for one stored form, chosen by id, from an RDL
            // report.
            Get["/detaillist"] = _ =>
            {
                var query = new UnemploymentAndDisabilityQuery
                {
                    UnemploymentAndDisabilityId = Request.Query["id"]
                };

                var result = Bus.Query<UnemploymentAndDisability>(query);

                // A missing form, null details and an empty details list all return the same 400
                // message.
                if (result == null)
                    return Response.BadRequestAsJson("Unemployment and Disability Insurance Detail List not found.");

                if (result.Details == null)
                    return Response.BadRequestAsJson("Unemployment and Disability Insurance Detail List not found.");

                if (result.Details.Count == 0)
                    return Response.BadRequestAsJson("Unemployment and Disability Insurance Detail List not found.");

                var calculate = new CalculateUnemploymentAndDisability();
                var datasource = calculate.GetDetailList(result);

                // These values are passed to the report as named parameters.
                var parameters = new Dictionary<string, string>
                {
                    { "quarter", result.Quarter.ToString() },
                    { "company", result.CompanyInformation.CompanyName },
                    { "ein", result.CompanyInformation.EIN },
                };

                var givenReport = GetInsuranceDetailListReport(datasource, parameters);

                var forceDownload = (bool) Request.Query["forceDownload"];
                var strm = new MemoryStream(givenReport);

                // The name uses the regular account number, or ten zeros when the company info has
                // no regular section. For example, account 1234567890 gives
                // Unemployment_DetaiList_1234567890.pdf.
                var fileName = string.Format("Unemployment_{0}_{1}.pdf", "DetaiList", (result.CompanyInformation.QuarterRegularUnemploymentDisability != null) ? result.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo :  "0000000000");
                return new FileResponse(() => strm, "application/pdf", fileName, forceDownload);

            };

            // Renders the filled form for one stored form, chosen by id. The work is done on a
            // copy of the stored entity, so filtering details and renaming chauffeurs leave the
            // queried object untouched. More than 25 remaining employees switch the output to a
            // merged PDF.
            Get["/pdfForm"] = _ =>
            {
                var forceDownload = (Boolean)Request.Query["forceDownload"];

                var query = new UnemploymentAndDisabilityQuery
                {
                    UnemploymentAndDisabilityId = Request.Query["id"]
                };

                var result = Bus.Query<UnemploymentAndDisability>(query);
                var app = Bus.Query<Application>(new ApplicationQuery());
                // The not-found message is produced by NoData from the preferred language id.
                if (result == null)
                    return Response.BadRequestAsJson(app.SystemSetup.Preferences.LanguageId.NoData());

                var saga = new ShouldShowWatermarksSaga()
                {
                    Application = RalmeVia.Config.ModuleConfig.GetModuleConfigCurrent().Name
                };

                var hasWatermark = Bus.Execute<bool>(saga);
                // The copy becomes the report, while the contact block below is built from the
                // original result.
                var model = new UnemploymentAndDisabilityPdf { TaxReport = result.Copy(), HasWatermark = hasWatermark };
                if (model.TaxReport != null)
                {
                    // Employees with zero total wages are dropped before they are counted or
                    // printed.
                    model.TaxReport.Details = model.TaxReport.Details == null ? null : model.TaxReport.Details.Where(d => d.TotalWages != 0.00M).ToList();

                    if (model.TaxReport.Details != null)
                    {
                        foreach (var detail in model.TaxReport.Details)
                        {
                            // Chauffeur employees get " - LEY" appended, so a detail named X
                            // prints as "X - LEY".
                            detail.EmployeeName = detail.ChauffeurType == ChauffeurType.Chauffeur
                                ? string.Format("{0}{1}", detail.EmployeeName, " - LEY")
                                : detail.EmployeeName;
                        }
                    }
                }

                // Builds five newline-separated lines: the contact's full name, company name,
                // street, urbanization, and "City, State Zip". The name line is empty when there
                // is no contact or the signature date is to be left blank.
                model.ContactInfo = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}",

                    result.CompanyInformation.Contact != null && !result.CompanyInformation.LeaveSignatureDateBlank
                            ? string.Format("{0} {1} {2} {3}", result.CompanyInformation.Contact.FirstName, result.CompanyInformation.Contact.MiddleName, result.CompanyInformation.Contact.LastName, result.CompanyInformation.Contact.SecondLastName)
                            : string.Empty,
                        Environment.NewLine,
                    result.CompanyInformation.CompanyName,
                        Environment.NewLine,
                    result.CompanyInformation.PostalAddress.Street,
                        Environment.NewLine,
                    result.CompanyInformation.PostalAddress.Urbanization,
                        Environment.NewLine,
                    string.Format("{0}, {1} {2}", result.CompanyInformation.PostalAddress.City, result.CompanyInformation.PostalAddress.State, result.CompanyInformation.PostalAddress.Zip.ToZipCode()));

                //Validate Empty Report
                if (model.TaxReport != null && string.IsNullOrEmpty(model.TaxReport.CompanyId))
                {
                    // A copy with no CompanyId is replaced by an empty report with empty details
                    // and empty company info.
                    model.TaxReport = new UnemploymentAndDisability();
                    model.TaxReport.Details = new List<UnemploymentAndDisabilityDetail>();
                    model.TaxReport.CompanyInformation = new UnemploymentAndDisabilityCompanyInfo(); 
                }

                //Staple Logic
                List<UnemploymentAndDisabilityModel> attachedModel = new List<UnemploymentAndDisabilityModel>();
                if (model.TaxReport.Details != null)
                {
                    // Both branches of the conditional give Count; for example, 30 remaining
                    // details give 30.
                    model.TaxReport.TotalEmployees = (model.TaxReport.Details.Count() > 0) ? model.TaxReport.Details.Count() : 0;
                    //Max records per page in report: 25
                    if (model.TaxReport.TotalEmployees > 25)
                    {
                        // Every detail goes into the attached list, not just those past the 25th,
                        // and the main page is still generated from the full model.
                        model.HasAttachedList = true;
                        foreach (var employee in model.TaxReport.Details)
                        {
                            // A nine-character EIN is shown as two characters, a dash and seven
                            // characters, so 123456789 becomes 12-3456789; any other length passes
                            // through unchanged. Quarter is the last two characters of the
                            // application year followed by the report's quarter.
                            attachedModel.Add(new UnemploymentAndDisabilityModel()
                            {
                                CompanyName = model.TaxReport.CompanyInformation.CompanyName,
                                EIN = model.TaxReport.CompanyInformation.EIN.Length == 9 ?
                                string.Format("{0}-{1}", model.TaxReport.CompanyInformation.EIN.Substring(0, 2), model.TaxReport.CompanyInformation.EIN.Substring(2, 7)) : model.TaxReport.CompanyInformation.EIN,
                                QuarterEnd = model.TaxReport.QuarterEnd,
                                SSN = employee.SSN,
                                EmployeeName = employee.EmployeeName,
                                Quarter = string.Format("{0}{1}", app.Year.Substring(2, 2), model.TaxReport.Quarter),
                                TotalWages = employee.TotalWages,
                                PartialWages = employee.PartialWages
                            });
                        }
                        var outputPage = Generator.Generate(
                                Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\UnempAndDisab.pdf",
                                UnemploymentAndDisabilityPdfMapping.GetMaps(model),
                                true,
                                false);
                        var pdfsATT = new List<byte[]>() { outputPage.PdfData };
                        pdfsATT.Add(GetUnemploymentAndDisabilityTaxReportPdfAttachedList(attachedModel));
                        // Joins the form page and the attached list into one PDF, in that order.
                        var pdfsMerged = Merger.Merge(pdfsATT, true, true);

                        //Download
                        var downloadName = string.Format("Unemployment_{0}_{1}.pdf", (model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null) ? model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000", model.TaxReport.Quarter);
                        return new FileResponse(() => new MemoryStream(pdfsMerged), "application/pdf",
                                        downloadName, forceDownload);
                    }
                }

                // Same name pattern as the merged download: account number, or ten zeros, then the
                // quarter.
                var fileName = string.Format("Unemployment_{0}_{1}.pdf", (model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability != null) ? model.TaxReport.CompanyInformation.QuarterRegularUnemploymentDisability.AccountNo : "0000000000", model.TaxReport.Quarter);


                //Normal report
                var output = Generator.Generate(
                                Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\UnempAndDisab.pdf",
                                UnemploymentAndDisabilityPdfMapping.GetMaps(model),
                                true,
                                false);

                var strm2 = new MemoryStream(output.PdfData);
                return new FileResponse(() => strm2, "application/pdf", fileName, forceDownload);
            };

            // Produces the e-file text export for one stored form, chosen by id. Demo licences are
            // refused. Export messages and FileHelpers exceptions are returned as JSON error lists
            // instead of a file.
            Get["/digitalFile"] = _ =>
            {
                var licenseStatus = Bus.Execute<LicenseStatus>(new LicenseStatusSaga()
                {
                    Application = RalmeVia.Config.ModuleConfig.GetModuleConfigCurrent().Name
                });
                // Both demo statuses stop the request before any export work starts.
                if (licenseStatus == LicenseStatus.Demo9 || licenseStatus == LicenseStatus.Demo1)
                    return Response.BadRequestAsJson("Create a File is disable in DEMO mode");

                try
                {
                    var exportResult = exporter.Export(ExportType.UnemploymentNDisabilityInsuranceEfile, Request.Query["id"]);

                    // Not found is returned as a JSON string with the default status, unlike the
                    // 400 responses of the other routes.
                    if (exportResult == null)
                        return Response.AsJson("UnemploymentAndDisabilityTaxReport not found.");

                    if (exportResult.MessageList.Count > 0)
                        return Response.AsJson(new ExportResultModel { Errors = exportResult.MessageList.ToArray() });

                    // The text is served inline, named after the export's file name plus ".txt".
                    var response = new StreamResponse(() => exportResult.OutputStream, "application/text")
                        .WithHeader("Content-Disposition", "inline; filename=" + exportResult.FileName + ".txt");

                    // The file name is also set in efileDownloadCookie, which lasts one day, and
                    // fileDownload is set to "true".
                    var cookie = new Nancy.Cookies.NancyCookie("efileDownloadCookie", exportResult.FileName);
                    cookie.Expires = DateTime.Now.AddDays(1);
                    response.Cookies.Add(cookie);
                    response.AddCookie("fileDownload", "true");
                    return response;
                }
                catch (FileHelpers.FileHelpersException ex)
                {
                    return Response.AsJson(new ExportResultModel { Errors = new[] { ex.Message } });
                }
            };

            // Recomputes totals only for the slot that matches EmployeeType and writes the result
            // back into that slot. Nothing is saved. A null slot is left as is, and the model is
            // echoed back with status 203.
            Post["/calculateTotals"] = _ =>
            {
                var model = this.Bind<UnemploymentAndDisabilityUIModel>();

                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = model.CompanyId,
                    Quarter = model.Quarter
                });

                if (isQuarterLocked)
                    return Response.BadRequestAsJson("Quarter is locked.");

                var form = (model.EmployeeType == EmployeeType.Regular) ? model.Form[0] : model.Form[1];

                if (form != null)
                {
                    form.Id = model.FormId;
                    var dbModel = new UnemploymentAndDisability();
                    if (model.EmployeeType == EmployeeType.Regular)
                    {
                        dbModel = CalculateUnemploymentAndDisability.GetRegularTotals(this.Map<UnemploymentAndDisability>(form));
                        model.Form[0] = this.Map<UnemploymentAndDisabilityViewModel>(dbModel);
                    }
                    else
                    {
                        dbModel = CalculateUnemploymentAndDisability.GetAgricultureTotals(this.Map<UnemploymentAndDisability>(form));
                        model.Form[1] = this.Map<UnemploymentAndDisabilityViewModel>(dbModel);
                    }
                }

                return Response.AsJson(model, HttpStatusCode.NonAuthoritativeInformation);
            };
        }
        
        /// <summary>
        /// Renders the detail list RDL to PDF bytes, binding the model to the report through the
        /// dsDetailList data member on the dsReport source.
        /// </summary>
        byte[] GetInsuranceDetailListReport(IEnumerable<UnemploymentAndDisabilityDetailListModel> model, Dictionary<string, string> parameters)
        {
            var datasources = new List<ReportSource>
                                  {
                                      new ReportSource
                                          {
                                              DataMember = "dsDetailList",
                                              DataSourceId = "dsReport",
                                              Name = "dsDetailList",
                                              Value = model
                                          }
                                  };

            var source =
                new ReportBuilder
                {
                    ReportDisplayName = "dsDetailList"
                }
                .SetRdlReportToBytes(
                    parameters, datasources,
                    "UnemploymentAndDisabilityInsuranceDetailList.rdl", "Pdf");

            return source;
        }

        /// <summary>
        /// Works like the detail list helper but renders the attached employee list report and
        /// passes no parameters.
        /// </summary>
        byte[] GetUnemploymentAndDisabilityTaxReportPdfAttachedList(List<UnemploymentAndDisabilityModel> model)
        {
            var datasources = new List<ReportSource>
                                  {
                                      new ReportSource
                                          {
                                              DataMember = "dsTaxReport",
                                              DataSourceId = "dsReport",
                                              Name = "dsTaxReport",
                                              Value = model
                                          }
                                  };

            var source =
                new ReportBuilder
                {
                    ReportDisplayName = "dsTaxReport"
                }
                .SetRdlReportToBytes(
                    null, datasources,
                    "UnemploymentAndDisabilityInsuranceAtachedList.rdl", "Pdf");

            return source;
        }
        
        
        /// <summary>Determine if a Company has different information.</summary>
        /// <param name="defaultCompany">The current Company</param>
        /// <param name="quarterCompany">The quarter model</param>
        /// <returns>True  or false </returns>
        public bool HasDifferentCompanyInformation(Company defaultCompany, UnemploymentAndDisabilityCompanyInfoModel quarterCompany)
        {
            // The comparison runs only when the company has a regular section under
            // PRLaborDepartment; otherwise the result is false. A null account or policy number on
            // the company side is skipped, while percentages and the private plan flag are
            // compared as they are. Agriculture fields are checked only after every regular field
            // matches.
            if (defaultCompany.QuarterlyInformation != null && defaultCompany.QuarterlyInformation.PRLaborDepartment != null && defaultCompany.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null)
            {
                var companyRegular = defaultCompany.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability;
                var quarterRegular = quarterCompany.QuarterRegularUnemploymentDisability;
                // Quarter data with no regular section counts as different.
                if (quarterRegular == null)
                    return true;
                if (companyRegular.AccountNo != null && companyRegular.AccountNo != quarterRegular.AccountNo)
                    return true;
                if (companyRegular.InsurancePolicyNo != null && companyRegular.InsurancePolicyNo != quarterRegular.InsurancePolicyNo)
                    return true;
                if (companyRegular.DisabilityPercentage != quarterRegular.DisabilityPercentage)
                    return true;
                if (companyRegular.HasPrivateDisabilityPlan != quarterRegular.HasPrivateDisabilityPlan)
                    return true;
                if (companyRegular.SpecialAssessmentPercentage != quarterRegular.SpecialAssessmentPercentage)
                    return true;
                if (companyRegular.UnemploymentPercentage != quarterRegular.UnemploymentPercentage)
                    return true;

                // Agriculture fields are compared only when the company has an agriculture
                // section, and a null company account number is skipped here as well.
                if (defaultCompany.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability != null)
                {
                    var companyAgriculture = defaultCompany.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability;
                    var quarterAgriculture = quarterCompany.QuarterAgricultureUnemploymentDisability;
                    if (companyAgriculture.AccountNo != null && companyAgriculture.AccountNo != quarterAgriculture.AccountNo)
                        return true;
                    if (companyAgriculture.SpecialAssessmentPercentage != quarterAgriculture.SpecialAssessmentPercentage)
                        return true;
                    if (companyAgriculture.UnemploymentPercentage != quarterAgriculture.UnemploymentPercentage)
                        return true;
                }
            }
            return false;
        }

        /// <summary>Determine if the company address has changed </summary>
        /// <param name="defaultCompany">The current Company</param>
        /// <param name="companyModel">The quarter model</param>
        /// <returns>True  or false</returns>
        public bool HasAddressChange(Company defaultCompany, UnemploymentAndDisabilityCompanyInfoModel companyModel)
        {
             // Each field is compared after trimming, and only when both sides have a value, so a
             // null on either side never counts as a change; " Main St" and "Main St" therefore
             // match. Country is compared only when the quarter address is foreign, with a null
             // company country treated as empty.
             var companyAdress = defaultCompany.PostalAddress;
             var banksAddress =  companyModel.PostalAddress;
            if (companyAdress.Street != null && banksAddress.Street != null && companyAdress.Street.Trim() != banksAddress.Street.Trim())
                 return true;
            if (companyAdress.Urbanization != null && banksAddress.Urbanization != null && companyAdress.Urbanization.Trim() != banksAddress.Urbanization.Trim())
                  return true;
            if (companyAdress.City != null && banksAddress.City != null && companyAdress.City.Trim() != banksAddress.City.Trim())
                   return true;
            if (companyAdress.State != null && banksAddress.State != null && companyAdress.State.Trim() != banksAddress.State.Trim())
                    return true;
            if (companyAdress.Zip != null && banksAddress.Zip != null && companyAdress.Zip.Trim() != banksAddress.Zip.Trim())
                     return true;
            var companyCountry = companyAdress.Country ?? string.Empty;
            if (banksAddress.IsForeign && companyCountry.Trim() != banksAddress.Country.Trim())
                       return true;

            return false;
        }
    }
}
