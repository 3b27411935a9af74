/*
 * Serves the HTTP API for a company's quarterly chauffeur insurance tax report. It reads or builds
 * the report, recalculates payment amounts and saves it, and it produces blank and filled PDFs, an
 * export text file and an employee spreadsheet. Each route gets and stores its data through Bus
 * queries and commands, so the module keeps no state between requests apart from the injected
 * exporter. A report that is not stored yet is built on the fly, either from company defaults or
 * by GetNewChauffeursInsurance, which turns the quarter's payrolls of chauffeur employees into
 * detail rows. Download names carry a two-digit counter that GetEFileDownloadedCookie raises
 * through the efileDownloadCookie cookie when the same report is downloaded again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Excel;
using RalmeVia.Module.PRPay22.Export;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models.ChauffeursInsurance;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.ImportExport;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.RdlBuilder;
using simplyCQRS;
using Application = RalmeVia.Module.PRPay22.Data.Entities.Application;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class ChauffeursInsuranceModule : NancyModule
    {
        /// <summary>
        /// All routes are registered in the constructor under the chauffeurs insurance API base
        /// path; the injected exporter is used only by the digital file route.
        /// </summary>
        public ChauffeursInsuranceModule(TextExporter exporter) : base(RoutesConfig.Instance.ApiChauffeursIns)
        {
            // Returns the quarter's report as JSON, or a fresh unsaved one built from the company
            // when none is stored, and adds flags for whether the form's company data differs from
            // the company's current data.
            Get["/q/{quarter}"] = o =>
            {
                string companyId = Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});
                // The company is needed both for the default report and for the comparisons below,
                // so the route stops here when the id matches no company.
                if (company == null)
                    return Response.BadRequestAsJson("Company not found.");

                var data = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery
                {
                    CompanyId = companyId,
                    Quarter = o.quarter
                });
                // No stored report for this quarter: the default takes its company section from
                // the company and its year from the application settings, and nothing is saved
                // here.
                if (data == null)
                {
                    data = new ChauffeursInsurance
                    {
                        Quarter = o.quarter,
                        CompanyInformation = this.Map<Company, ChauffeursInsuranceCompanyInfo>(company)
                    };
                    var app = Bus.Query<Application>(new ApplicationQuery());
                    data.Year = Convert.ToInt32(app.Year);
                    // A missing SystemSetup counts as false, so the date is left off printed
                    // forms.
                    data.CompanyInformation.PrintDateOnForms = app.SystemSetup != null && app.SystemSetup.PrintDateOnForms;
                }

                var result = this.Map<ChauffeursInsurance, ChauffeursInsuranceModel>(data);
                // Name and EIN always come from the current company, even for a stored report
                // whose saved company section may be older.
                result.CompanyInformation.CompanyName = company.Name;
                result.CompanyInformation.EIN = company.EIN;
                // HasAddressChange runs first and sets HasDifferentCompanyInformation to false
                // when nothing changed; the next statement then assigns that field again, so its
                // final value is the OR of both checks.
                result.CompanyInformation.AddressChange = HasAddressChange(company, result.CompanyInformation);
                result.CompanyInformation.HasDifferentCompanyInformation =
                    HasDifferentCompanyInformation(company, result.CompanyInformation) || result.CompanyInformation.AddressChange;
                return Response.AsJson(result);
            };

            // Serves the blank chauffeur form. When watermarks apply, the template is filled with
            // only a watermark; otherwise the template file's bytes are sent unchanged.
            Get["/pdf"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];
                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (shouldShowWatermarks)
                {
                    // The template sits in a Pdf folder next to the module's assembly, so moving
                    // the assembly without that folder breaks both branches.
                    Output result = Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\Chauffeur.pdf", WatermarkEmptyPdfMapping.GetMaps(new WatermarkEmptyPdf { HasWatermark = true }), true, false);
                    var stream = new MemoryStream(result.PdfData);
                    // The stream is created once before the response, and the lambda returns that
                    // same instance.
                    return new FileResponse(() => stream, "application/pdf", "ChauffeurInsurance_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\Chauffeur.pdf")), "application/pdf", "ChauffeurInsurance_blank.pdf", forceDownload);
                }
            };

            // Same as the blank chauffeur form route, but for the self-employed template and
            // download name.
            Get["/pdfself"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];
                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (shouldShowWatermarks)
                {
                    Output result = Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\ChauffeurSelf.pdf", WatermarkEmptyPdfMapping.GetMaps(new WatermarkEmptyPdf { HasWatermark = true }), true, false);
                    var stream = new MemoryStream(result.PdfData);
                    return new FileResponse(() => stream, "application/pdf", "ChauffeurSelf_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes((System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\ChauffeurSelf.pdf"))), "application/pdf", "ChauffeurSelf_blank.pdf", forceDownload);
                }               
            };

            // Recomputes the payment fields of a posted model without saving anything and echoes
            // it back. With a credit memo, a tax due of 500 and an excess paid of 120 give a
            // payment of 380.
            Post["/calccredit"] = _ =>
            {
                var body = this.Bind<ChauffeursInsuranceModel>();
                if (body.HaveCreditMemo)
                {
                    body.PaymentAmount = body.TotalTaxDue - body.ExcessPaid;
                }
                else
                {
                    // Without a credit memo the credit fields are cleared, but PaymentAmount is
                    // left as posted.
                    body.ExcessPaid = 0;
                    body.ReceiptNumber = string.Empty;
                }
                return Response.AsJson(body);
            };

            // Prepares the form for editing. A quarter with no stored report is calculated from
            // payrolls, and a stored but unlocked quarter is recalculated, so edits always start
            // from current payroll data. A locked quarter keeps the stored report as it is.
            Post["/form"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var chauffeursInsuranceModel = this.Bind<ChauffeursInsuranceModel>();
                var data = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { CompanyId = companyId, Quarter = chauffeursInsuranceModel.Quarter });
                var isLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = companyId, Quarter = chauffeursInsuranceModel.Quarter });
                var app = Bus.Query<Application>(new ApplicationQuery());

                if (data == null)
                {
                    // GetNewChauffeursInsurance can return null; in that case an empty report
                    // carrying only quarter, year and company id is used.
                    var newChauffeursInsurance = GetNewChauffeursInsurance(chauffeursInsuranceModel, app);
                    if (newChauffeursInsurance != null)
                    {
                        data = this.Map<ChauffeursInsurance>(newChauffeursInsurance);
                    }
                    else
                    {
                        data = new ChauffeursInsurance();
                        data.Quarter = chauffeursInsuranceModel.Quarter;
                        data.Year = chauffeursInsuranceModel.Year;
                        data.CompanyId = chauffeursInsuranceModel.CompanyId;
                    }
                    // For a new report the company section comes from the posted model, not from
                    // the calculation.
                    data.CompanyInformation = this.Map<ChauffeursInsuranceCompanyInfo>(chauffeursInsuranceModel.CompanyInformation);
                }
                else if (!isLocked)
                {
                    // The stored Id is copied onto the model before the calculation, which
                    // receives the model, so the recalculated report refers to the existing
                    // record.
                    chauffeursInsuranceModel.Id = data.Id;
                    var newChauffeursInsurance = GetNewChauffeursInsurance(chauffeursInsuranceModel, app);
                    if (newChauffeursInsurance != null)
                    {
                        data = newChauffeursInsurance;
                        data.CompanyInformation = this.Map<ChauffeursInsuranceCompanyInfo>(chauffeursInsuranceModel.CompanyInformation);
                    }
                }

                // Mapping onto the bound model overwrites its fields from the report, while fields
                // the mapping does not set keep their posted values.
                chauffeursInsuranceModel = this.Map<ChauffeursInsurance, ChauffeursInsuranceModel>(data, chauffeursInsuranceModel);

                if (chauffeursInsuranceModel != null)
                {
                    // TotalEmployees is the number of detail rows; HasSelfEmployees can only be
                    // true when there is at least one row.
                    if (chauffeursInsuranceModel.Details != null && chauffeursInsuranceModel.Details.Any())
                    {
                        chauffeursInsuranceModel.TotalEmployees = chauffeursInsuranceModel.Details.Count();
                        chauffeursInsuranceModel.HasChauffeurs = true;
                        chauffeursInsuranceModel.HasSelfEmployees = chauffeursInsuranceModel.IsSelfEmployed;
                    }
                    else
                    {
                        chauffeursInsuranceModel.HasSelfEmployees = false;
                        chauffeursInsuranceModel.HasChauffeurs = false;
                    }
                    // The name follows account-year-quarter-01, for example ACC-YYYY-2-01; a null
                    // QuarterChauffeurInsurance leaves the account part empty, giving -YYYY-2-01.
                    string downloadFileName = string.Format("{0}-{1}-{2}-01", chauffeursInsuranceModel.CompanyInformation.QuarterChauffeurInsurance?.AccountNo, app.Year, chauffeursInsuranceModel.Quarter);
                    // When the cookie shows the same report was downloaded before, the trailing 01
                    // is replaced by the next counter value.
                    chauffeursInsuranceModel.FileName = GetEFileDownloadedCookie(downloadFileName);
                }
                return Response.AsJson(chauffeursInsuranceModel);
            };

            // Saves the posted report. Credit fields are cleared first, so PaymentAmount below is
            // the tax due minus zero when there is no credit memo, and minus the excess paid when
            // there is one.
            Post["/"] = _ =>
            {
                var chauffeursInsuranceModel = this.Bind<ChauffeursInsuranceModel>();

                if (!chauffeursInsuranceModel.HaveCreditMemo)
                {
                    chauffeursInsuranceModel.ExcessPaid = 0;
                    chauffeursInsuranceModel.ReceiptNumber = string.Empty;
                }

                chauffeursInsuranceModel.PaymentAmount = chauffeursInsuranceModel.TotalTaxDue - chauffeursInsuranceModel.ExcessPaid;

                var data = this.Map<ChauffeursInsurance>(chauffeursInsuranceModel);
                string companyId = Request.Query["companyId"];

                // Only a missing companyId query value is checked here; the save itself uses
                // data.CompanyId from the body.
                if (companyId == null || data == null)
                {
                    return HttpStatusCode.BadRequest;
                }

                // The file name is kept aside because the model is rebuilt from the saved entity
                // below and gets the name back at the end.
                string fileName = chauffeursInsuranceModel.FileName;
                // An empty Id becomes null, so an empty and an absent Id reach the save command in
                // the same form.
                data.Id = string.IsNullOrEmpty(data.Id) ? null : data.Id;

                // A locked quarter is rejected before any change is sent to the bus.
                if (Bus.Query<bool>(new CompanyQuarterLockedStatusQuery { CompanyId = data.CompanyId, Quarter = data.Quarter }))
                {
                    return Response.BadRequestAsJson("Quarter is locked.");
                }

                // A company with a private chauffeur plan owes nothing on this form, so every
                // amount and every detail row's weeks are zeroed before saving, whatever was
                // posted.
                if (data.CompanyInformation.QuarterChauffeurInsurance != null && data.CompanyInformation.QuarterChauffeurInsurance.HasPrivateChauffeurPlan)
                {
                    data.HaveCreditMemo = false;
                    data.ExcessPaid = 0M;
                    data.TotalTaxDue = 0M;
                    data.PaymentAmount = 0M;
                    data.TotalWeeksPaid = 0;
                    foreach (var detail in data.Details)
                    {
                        detail.Weeks = 0;
                    }
                }

                // The response is mapped from the entity as sent to the save command, including
                // the zeroing above, not from the posted body.
                Bus.Send(new ChauffeursInsuranceSaveCommand { ChauffeursInsurance = data });

                chauffeursInsuranceModel = this.Map<ChauffeursInsuranceModel>(data);

                if (chauffeursInsuranceModel != null)
                {
                    if (chauffeursInsuranceModel.Details != null && chauffeursInsuranceModel.Details.Any())
                    {
                        chauffeursInsuranceModel.TotalEmployees = chauffeursInsuranceModel.Details.Count();
                        chauffeursInsuranceModel.HasChauffeurs = true;
                        chauffeursInsuranceModel.HasSelfEmployees = chauffeursInsuranceModel.IsSelfEmployed;
                    }
                    else
                    {
                        chauffeursInsuranceModel.HasSelfEmployees = false;
                        chauffeursInsuranceModel.HasChauffeurs = false;
                    }
                    chauffeursInsuranceModel.FileName = fileName;
                }

                return Response.AsJson(chauffeursInsuranceModel);
            };

            // Renders the filled chauffeur report for a stored report id; the account number falls
            // back to a ten-zero placeholder in the file name when the company section has no
            // chauffeur insurance data.
            Get["/pdfform"] = _ =>
            {
                string id = Request.Query["id"];
                var data = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = id });
                if (data == null)
                {
                    var app = Bus.Query<Application>(new ApplicationQuery());
                    // With no report found, the error text comes from MessageHelper in the
                    // language set in the application preferences.
                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }

                bool forceDownload = Request.Query["forceDownload"];
                string nameFile = string.Format("ChauffeurRep_{0}_{1}_Q{2}.pdf", data.CompanyInformation.QuarterChauffeurInsurance != null ? data.CompanyInformation.QuarterChauffeurInsurance.AccountNo : "0000000000", data.Year, data.Quarter);

                var pdfBytes = GetPdf(data);
               
                var stream = new MemoryStream(pdfBytes);
                return new FileResponse(() => stream, "application/pdf", nameFile, forceDownload);
            };

            // Renders only the self-employed form for a stored report id, named in the same way
            // with a ChauffeurSelf prefix.
            Get["/pdfformself"] = _ =>
            {
                string id = Request.Query["id"];
                var data = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = id });
                if (data == null)
                {
                    var app = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }
                string nameFile = string.Format("ChauffeurSelf_{0}_{1}_Q{2}.pdf", data.CompanyInformation.QuarterChauffeurInsurance != null ? data.CompanyInformation.QuarterChauffeurInsurance.AccountNo : "0000000000", data.Year, data.Quarter);
                bool forceDownload = Request.Query["forceDownload"];

                var pdfBytes = GetSelfEmployedPdf(data);
                var stream = new MemoryStream(pdfBytes);
                return new FileResponse(() => stream, "application/pdf", nameFile, forceDownload);
            };

            // Renders the chauffeur report and, when it has self-employed rows, appends the
            // self-employed form as one PDF.
            Get["/pdfmerged"] = _ =>
            {
                string id = Request.Query["id"];
                var data = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = id });
                if (data == null)
                {
                    var app = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }
                string nameFile = string.Format("ChauffeurMerged_{0}_{1}_Q{2}.pdf", data.CompanyInformation.QuarterChauffeurInsurance != null ? data.CompanyInformation.QuarterChauffeurInsurance.AccountNo : "0000000000", data.Year, data.Quarter);
                var pdfBytes = GetMergedPdf(data);

                bool forceDownload = Request.Query["forceDownload"];
                var stream = new MemoryStream(pdfBytes);
                return new FileResponse(() => stream, "application/pdf", nameFile, forceDownload);
            };

            // Builds the electronic filing text file through the exporter. Demo and UUID licenses
            // are refused before any export work is done.
            Get["/digitalfile"] = _ =>
            {
                string id = Request.Query["id"];
                var license = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (license == LicenseStatus.UUID || license == LicenseStatus.Demo)
                {
                    return Response.BadRequestAsJson("Create a File is disable in DEMO mode");
                }
                try
                {
                    ExportResultModel exportResult = exporter.Export(RalmeVia.Module.PRPay22.Export.ExportType.ChauffeursInsurance, id);
                    // A null result and a non-empty MessageList both return JSON instead of a
                    // file, so callers have to handle a JSON body on this route.
                    if (exportResult == null)
                    {
                        return Response.AsJson("Chauffeurs Insurance Tax Report not found.");
                    }
                    if (exportResult.MessageList.Count > 0)
                    {
                        return Response.AsJson(new ExportResultModel { Errors = exportResult.MessageList.ToArray() });
                    }

                    string downloadFileName = exportResult.FileName;
                    string newFileName = GetEFileDownloadedCookie(downloadFileName);
                    // GetEFileDownloadedCookie returns its input unchanged unless it raises the
                    // counter, so the cookie-based name is used only when it is longer than eight
                    // characters.
                    downloadFileName = newFileName.Length > 8 ? newFileName : downloadFileName;

                    var response = new StreamResponse(() => exportResult.OutputStream, "application/text")
                        .WithHeader("Content-Disposition", "inline; filename=" + downloadFileName + ".dat");

                    // The cookie records the name just served and expires after one day; the next
                    // download of the same report reads it to raise the counter.
                    response.Cookies.Add(new Nancy.Cookies.NancyCookie("efileDownloadCookie", newFileName)
                    {
                        Expires = DateTime.Now.AddDays(1)
                    });

                    response.AddCookie("fileDownload", "true");
                    return response;
                }
                catch (FileHelpersException e)
                {
                    return Response.AsJson(new ExportResultModel { Errors = new[] { e.Message } });
                }

            };

            // Builds the employee spreadsheet for a stored report. The isToImportOnPortalPSSCH
            // flag chooses a plain .xlsx with employee columns only, or the RDL-rendered .xls that
            // also has company fields.
            Get["/downloadExcel"] = _ =>
            {
                string id = Request.Query["id"];
                var license = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (license == LicenseStatus.UUID || license == LicenseStatus.Demo)
                {
                    return Response.BadRequestAsJson("Create a File is disable in DEMO mode");
                }

                bool isToImportOnPortalPSSCH = Request.Query["isToImportOnPortalPSSCH"];

                var form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = id });
                if (form == null)
                {
                    // A missing report or missing detail list returns null rather than an error
                    // message.
                    return null;
                }
                if (form.Details == null)
                {
                    return null;
                }                             

                var app = Bus.Query<Application>(new ApplicationQuery());

                var data = new List<ChauffeurInsuranceEmployeeReportModel>();                
                // Only rows with at least one week paid are exported. Names are cleaned of special
                // characters and upper-cased, empty values become empty strings, and weeks are
                // padded to two digits, so 5 becomes 05.
                data.AddRange(form.Details.Where(x => x.Weeks > 0).Select(t => new ChauffeurInsuranceEmployeeReportModel
                {
                    AccountNumber = form.CompanyInformation.QuarterChauffeurInsurance?.AccountNo ?? string.Empty,
                    EIN = form.CompanyInformation.EIN,
                    CompanyName = form.CompanyName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true).ToUpper(),
                    SSN = (string.IsNullOrEmpty(t.SSN)) ? string.Empty : t.SSN,
                    FirstName = (string.IsNullOrEmpty(t.FirstName)) ? string.Empty : t.FirstName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    MiddleName = (string.IsNullOrEmpty(t.MiddleName)) ? string.Empty : t.MiddleName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    LastName = (string.IsNullOrEmpty(t.LastName)) ? string.Empty : t.LastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    SecondLastName = (string.IsNullOrEmpty(t.SecondLastName)) ? string.Empty : t.SecondLastName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(false).ToUpper(),
                    LicenseNumber = (string.IsNullOrEmpty(t.LicenseNumber)) ? string.Empty : t.LicenseNumber.ToUpper(),
                    Weeks = t.Weeks.ToString("00"),
                    Quarter = form.Quarter.ToString(),
                    Year = app.Year
                }));

                var hasMissingData = new List<string>();
                // The portal file checks only the employee fields it contains, while the other
                // format also requires company name, account number, quarter and year. Each
                // failing row adds its formatted SSN to the list.
                if (isToImportOnPortalPSSCH)
                {
                    foreach (var employee in data)
                    {
                        if (String.IsNullOrWhiteSpace(employee.SSN) ||
                            String.IsNullOrWhiteSpace(employee.FirstName) ||
                            String.IsNullOrWhiteSpace(employee.LastName) ||
                            String.IsNullOrWhiteSpace(employee.LicenseNumber) ||
                            String.IsNullOrWhiteSpace(employee.Weeks))
                        {
                            hasMissingData.Add(employee.SSN.ToSSN());
                        }
                    }
                }
                else
                {
                    foreach (var employee in data)
                    {
                        if (String.IsNullOrWhiteSpace(employee.CompanyName) ||
                            String.IsNullOrWhiteSpace(employee.AccountNumber) ||
                            String.IsNullOrWhiteSpace(employee.SSN) ||
                            String.IsNullOrWhiteSpace(employee.FirstName) ||
                            String.IsNullOrWhiteSpace(employee.LastName) ||
                            String.IsNullOrWhiteSpace(employee.LicenseNumber) ||
                            String.IsNullOrWhiteSpace(employee.Weeks) ||
                            String.IsNullOrWhiteSpace(employee.Quarter) ||
                            String.IsNullOrWhiteSpace(employee.Year))
                        {
                            hasMissingData.Add(employee.SSN.ToSSN());
                        }
                    }
                }

                if (hasMissingData.Count > 0)
                {
                    // When any row fails, no file is produced and the caller gets the bilingual
                    // HTML list built by MissingData.
                    return MissingData(hasMissingData);
                }

                // Only the RDL branch uses these parameters; sortby is fixed at 1.
                var reportParams = new ReportParameters
                {
                    languageId = app.SystemSetup.Preferences.LanguageId,
                    maskSSN = app.SystemSetup.MaskSSN,
                    sortby = 1
                };

                if (isToImportOnPortalPSSCH)
                {
                    return GetChauffeursInsuranceEmployeeXls(form, data);
                }
                return GetChauffeursInsuranceEmployeeRdlXls(form, reportParams, data, string.Format("ChauffeursInsuranceEmployees.rdl"));
            };
        }

        /// <summary>
        /// Projects the report rows onto the seven employee columns of the Excel model and exports
        /// them to a sheet named Sheet1.
        /// </summary>
        private Response GetChauffeursInsuranceEmployeeXls(ChauffeursInsurance model, List<ChauffeurInsuranceEmployeeReportModel> dataSource)
        {
            // The \W pattern strips every non-word character from the company name, so Acme, Inc.
            // becomes AcmeInc in the file name.
            string cleanName = System.Text.RegularExpressions.Regex.Replace(model.CompanyName, @"\W", string.Empty);
            const string ext = ".xlsx";

            var newfileName = String.Format("ChauffeursInsuranceEmployees_{0}{1}", cleanName, ext);
            var excelData = dataSource.Select(data => new ChauffeurInsuranceEmployeeExcelModel
            {
                SSN = data.SSN,
                FirstName = data.FirstName,
                MiddleName = data.MiddleName,
                LastName = data.LastName,
                SecondLastName = data.SecondLastName,
                LicenseNumber = data.LicenseNumber,
                Weeks = data.Weeks
            }).ToList();

            var generate = new GenerateExcel();
            return generate.Export(excelData, newfileName, false, false, "Sheet1");
        }

        /// <summary>
        /// Renders the named RDL report to Excel, with the rows bound to the
        /// dschauffeurinsuranceemployees data member, and always sends it as a download.
        /// </summary>
        private Response GetChauffeursInsuranceEmployeeRdlXls(ChauffeursInsurance model, object reportParams, object dataSource, string reportName)
        {
            string cleanName = System.Text.RegularExpressions.Regex.Replace(model.CompanyName, @"\W", string.Empty);
            var ext = (".xls");
            var newfileName = String.Format("ChauffeursInsuranceEmployees_{0}{1}", cleanName, ext);

            var sources = new List<ReportSource>
            {
                new ReportSource {DataMember = "dschauffeurinsuranceemployees", DataSourceId = "dsReport", Name = "dschauffeurinsuranceemployees", Value = dataSource}
            };
            var reportBuilder = new ReportBuilder { ReportDisplayName = "dschauffeurinsuranceemployees" };
            var file = reportBuilder.SetRdlReportToBytes(reportParams, sources, reportName, RalmeVia.Module.PRPay22.Models.Reports.ExportType.Excel.ToString());
            var stream = new MemoryStream(file);
            return new FileResponse(() => stream, "application/vnd.ms-excel", newfileName, true);
        }

        /// <summary>
        /// Returns an HTML message that lists the given SSNs as list items under the required field
        /// names, in English when that is the preferred language and in Spanish otherwise. The
        /// string becomes the response body through Nancy's string-to-response conversion.
        /// </summary>
        private Response MissingData(List<string> ssn)
        {
            var missingValues = new List<string>();
            foreach (var s in ssn)
            {
                missingValues.Add(string.Format("<li>{0}</li>", s));
            }

            var app = Bus.Query<Application>(new ApplicationQuery());
            if (app.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
            {
                return string.Format("<strong>Please verify the following information:</strong> <br/> 'Employer Number',&nbsp;&nbsp;'Commercial Name',&nbsp;&nbsp;'Social Security',&nbsp;&nbsp;'Name',&nbsp;&nbsp;'Last Name',&nbsp;&nbsp;'License',&nbsp;&nbsp;'Total Weeks' <br/> <strong>Employee's SSN:</strong> <br/> <ul>{0}</ul>", string.Join("", missingValues.ToArray()));
            }
            return string.Format("<strong>Por favor verifique la siguiente información:</strong> <br/> 'Numero Patronal',&nbsp;&nbsp;'Nombre Comercial',&nbsp;&nbsp;'Seguro Social',&nbsp;&nbsp;'Nombre',&nbsp;&nbsp;'Apellido',&nbsp;&nbsp;'Licencia',&nbsp;&nbsp;'Total de Semanas' <br/> <strong>SSN del empleado:</strong> <br/> <ul>{0}</ul>", string.Join("", missingValues.ToArray()));
        }

        /// <summary>
        /// Fills the self-employed template from the stored report. Its steps mirror GetPdf, with
        /// an extra first pass that picks a self-employed row by EmployeeType.
        /// </summary>
        private byte[] GetSelfEmployedPdf(ChauffeursInsurance form)
        {
            var data = this.Map<ChauffeursInsuranceModel>(form);
            var company = this.Map<CompanyEditModel>(GetCompany(form.CompanyId));

            // Any row with EmployeeType 2 becomes SelfEmployeeInfo, and the last such row wins.
            // The later loop can still replace it with a row whose ChauffeurTypeId is
            // SelfEmployed.
            foreach (var item in data.Details)
            {
                if (item.EmployeeType == "2")
                {
                    data.SelfEmployeeInfo = item;
                }
            }

            var attachedDetails = new List<ChauffeursInsuranceModel>();
            // The row count is read before GetPDFAttachedDetails, because that call replaces
            // Details with a single placeholder row when there are more than ten.
            int count = data.Details.Count;

            var pdfAttachedDetails = GetPDFAttachedDetails(company, data);
            if (pdfAttachedDetails.Count > 0)
            {
                attachedDetails = pdfAttachedDetails;
            }

            var details = new List<ChauffeursInsuranceDetailModel>();
            foreach (var item in data.Details)
            {
                // Rows without an employee type are treated as type 1 from here on.
                item.EmployeeType = item.EmployeeType ?? "1";

                // A self-employed chauffeur row stays in the list with its name cleared and is
                // also kept as SelfEmployeeInfo.
                if (item.ChauffeurTypeId != null && item.ChauffeurTypeId == (int)ChauffeurType.SelfEmployed)
                {
                    data.SelfEmployeeInfo = item;
                    item.LastName = "";
                    item.SecondLastName = "";
                    item.FirstName = "";
                    item.MiddleName = "";
                    details.Add(item);
                }
                else
                {
                    details.Add(item);
                }
            }
            if (details.Count > 0)
            {
                data.Details = details;
            }

            var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            var form1Instance = new ChauffeursInsurancePdf { TaxReport = data, HasWatermark = shouldShowWatermarks };

            // With a private chauffeur plan, the policy number is printed with a label in the
            // preferred language, Policy or Póliza.
            if (data.CompanyInformation.QuarterChauffeurInsurance?.HasPrivateChauffeurPlan == true)
            {
                var app = Bus.Query<Application>(new ApplicationQuery());
                var warningMsg = app.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? "Policy" : "Póliza";
                form1Instance.InsurancePolicyNoMsg = String.Format("{0}: {1}", warningMsg, data.CompanyInformation.QuarterChauffeurInsurance.InsurancePolicyNo);
            }

            // A report without a company id is printed as an empty form.
            if (String.IsNullOrEmpty(form1Instance.TaxReport.CompanyId))
            {
                form1Instance.TaxReport = new ChauffeursInsuranceModel();
                form1Instance.TaxReport.Details = new List<ChauffeursInsuranceDetailModel>();
            }

            var report = Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\ChauffeurSelf.pdf", ChauffeursInsurancePdfMapping.GetMaps(form1Instance), true, false).PdfData;
            // The threshold matches the one in GetPDFAttachedDetails: with eleven rows, the form
            // shows the placeholder row and the eleven rows follow on the attached list pages.
            if (count > 10)
                report = Merger.Merge(new List<byte[]> { report, GetChauffeurTaxReportPdfAttachedList(attachedDetails) }, true, true);

            return report;
        }

        /// <summary>
        /// Fills the chauffeur template from the stored report and appends the attached employee
        /// list when there are more than ten rows. Watermarks follow the same license check as the
        /// blank forms.
        /// </summary>
        private byte[] GetPdf(ChauffeursInsurance form)
        {
            var data = this.Map<ChauffeursInsuranceModel>(form);
            var company = this.Map<CompanyEditModel>(GetCompany(form.CompanyId));

            var attachedDetails = new List<ChauffeursInsuranceModel>();
            int count = data.Details.Count;

            var pdfAttachedDetails = GetPDFAttachedDetails(company, data);
            if (pdfAttachedDetails.Count > 0)
            {
                attachedDetails = pdfAttachedDetails;
            }

            var details = new List<ChauffeursInsuranceDetailModel>();
            foreach (var item in data.Details)
            {
                item.EmployeeType = item.EmployeeType ?? "1";

                // A self-employed chauffeur row keeps its place on the form but with every name
                // part empty.
                if (item.ChauffeurTypeId != null && item.ChauffeurTypeId == (int)ChauffeurType.SelfEmployed)
                {
                    data.SelfEmployeeInfo = item;
                    item.LastName = "";
                    item.SecondLastName = "";
                    item.FirstName = "";
                    item.MiddleName = "";
                    details.Add(item);
                }
                else
                {
                    details.Add(item);
                }
            }
            if (details.Count > 0)
            {
                data.Details = details;
            }

            var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            var form1Instance = new ChauffeursInsurancePdf {TaxReport = data, HasWatermark = shouldShowWatermarks};

            if (data.CompanyInformation.QuarterChauffeurInsurance?.HasPrivateChauffeurPlan == true)
            {
                var app = Bus.Query<Application>(new ApplicationQuery());
                var warningMsg = app.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? "Policy" : "Póliza";
                form1Instance.InsurancePolicyNoMsg = String.Format("{0}: {1}", warningMsg, data.CompanyInformation.QuarterChauffeurInsurance.InsurancePolicyNo);
            }

            if (String.IsNullOrEmpty(form1Instance.TaxReport.CompanyId))
            {
                form1Instance.TaxReport = new ChauffeursInsuranceModel();
                form1Instance.TaxReport.Details = new List<ChauffeursInsuranceDetailModel>();
            }

            var report = Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\Chauffeur.pdf", ChauffeursInsurancePdfMapping.GetMaps(form1Instance), true, false).PdfData;
            if (count > 10)
                report = Merger.Merge(new List<byte[]> { report, GetChauffeurTaxReportPdfAttachedList(attachedDetails) }, true, true);

            return report;
        }

        /// <summary>
        /// Always starts from the chauffeur report; the self-employed form is appended only when
        /// some row has EmployeeType 2. A row marked SelfEmployed only by ChauffeurTypeId does not
        /// trigger the append.
        /// </summary>
        private byte[] GetMergedPdf(ChauffeursInsurance form)
        {
            var data = this.Map<ChauffeursInsuranceModel>(form);
            var report = GetPdf(form);

            if (data.Details.Any(x => x.EmployeeType == "2"))
                report = Merger.Merge(new List<byte[]> { report, GetSelfEmployedPdf(form) }, true, true);

            return report;
        }

        /// <summary>
        /// With more than ten rows, returns one entry per row for the attached list and changes the
        /// passed model: its Details become a single row whose last name is the placeholder text.
        /// With ten or fewer rows it returns an empty list and leaves the model as it was.
        /// </summary>
        private List<ChauffeursInsuranceModel> GetPDFAttachedDetails(CompanyEditModel company, ChauffeursInsuranceModel model)
        {
            var attachedDetails = new List<ChauffeursInsuranceModel>();
            var details = model.Details;

            if (details.Count > 10)
            {
                // Attached Employees
                foreach (var item in details)
                {
                    attachedDetails.Add(new ChauffeursInsuranceModel
                    {
                        CompanyName = company.Name,
                        EIN = company.EIN.Length == 9 ? company.EIN.ToEIN() : company.EIN,
                        QuarterEnd = model.QuarterEnd,
                        SSN = item.SSN,
                        EmployeeName = item.ChauffeurTypeId != null && item.ChauffeurTypeId == (int)ChauffeurType.SelfEmployed ? string.Empty : item.EmployeeType == "2" ? string.Empty : string.Format("{0} {1}, {2} {3}", item.LastName, item.SecondLastName, item.FirstName, item.MiddleName),
                        LicenseNumber = item.LicenseNumber,
                        TotalWeeksPaid = item.Weeks
                    });

                    if (item.EmployeeType == "2")
                        model.SelfEmployeeInfo = item;
                }

                // Employees that should not appear on PDF
                model.Details = new List<ChauffeursInsuranceDetailModel>
                {
                    new ChauffeursInsuranceDetailModel
                    {
                        LastName = "Ver anejo"
                    }
                };
            }

            return attachedDetails;
        }

        private byte[] GetChauffeurTaxReportPdfAttachedList(List<ChauffeursInsuranceModel> model)
        {
            var sources = new List<ReportSource>
            {
                new ReportSource {DataMember = "dsTaxReport", DataSourceId = "dsReport", Name = "dsTaxReport", Value = model},
            };
            // Renders the attached list RDL to PDF bytes with no report parameters.
            return new ReportBuilder { ReportDisplayName = "dsTaxReport" }.SetRdlReportToBytes((IDictionary<string, string>)null, sources, "ChauffeursInsuranceTaxReportAtachedList.rdl", "Pdf");
        }

        /// <summary>
        /// Adds a download counter to a name ending in a two-digit suffix. If the cookie holds the
        /// same name apart from its last three characters, the cookie's counter plus one replaces
        /// the suffix. With the cookie at ACC-YYYY-1-01, the two characters before the end are -0,
        /// which parses to 0, so the last two, 01, give 02 and the result is ACC-YYYY-1-02. With
        /// the cookie at ACC-YYYY-1-10, -1 parses to -1 and 10 gives 11.
        /// </summary>
        private string GetEFileDownloadedCookie(string downloadFile)
        {
            try
            {
                if (Request.Cookies["efileDownloadCookie"] != null)
                {
                    var lastDownloadedFile = Request.Cookies["efileDownloadCookie"];
                    if (lastDownloadedFile != null)
                    {
                        // Dropping the last three characters removes the -NN suffix, so names that
                        // differ only in their counter compare equal.
                        var lastDownload = lastDownloadedFile.Substring(0, (lastDownloadedFile.Length - 3));
                        var newDownload = downloadFile.Substring(0, (downloadFile.Length - 3));

                        if (lastDownload == newDownload)
                        {
                            string newDownloadExt;
                            if (int.Parse(lastDownloadedFile.Substring(lastDownloadedFile.Length - 3, 2)) <= 0)
                            {
                                newDownloadExt = (int.Parse(lastDownloadedFile.Substring(lastDownloadedFile.Length - 2, 2)) + 1).ToString("00");
                            }
                            else
                            {
                                newDownloadExt = (int.Parse(lastDownloadedFile.Substring(lastDownloadedFile.Length - 3, 2)) + 1).ToString("00");
                            }
                            downloadFile = string.Format("{0}-{1}", lastDownload, newDownloadExt);
                        }
                    }
                }
            }
            catch
            {
            }
            return downloadFile;
        }

        /// <summary>
        /// Reports whether the form's chauffeur insurance data differs from the company's stored
        /// quarterly data. With no stored chauffeur insurance data on the company, it returns
        /// false.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, ChauffeursInsuranceCompanyInfoModel companyModel)
        {
            if (defaultCompany.QuarterlyInformation?.PRLaborDepartment != null
                && defaultCompany.QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance != null)
            {
                QuarterChauffeurInsurance chauffeurInsurance = defaultCompany.QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance;
                QuarterChauffeurInsuranceModel quarterChauffeurInsurance = companyModel.QuarterChauffeurInsurance;
                // A null stored account, reference or policy number is not compared, so a value
                // entered only on the form does not count as a difference.
                if (chauffeurInsurance.AccountNo != null && chauffeurInsurance.AccountNo != quarterChauffeurInsurance.AccountNo)
                {
                    return true;
                }
                if (chauffeurInsurance.ReferenceNo != null && chauffeurInsurance.ReferenceNo != quarterChauffeurInsurance.ReferenceNo)
                {
                    return true;
                }
                if (chauffeurInsurance.InsurancePolicyNo != null && chauffeurInsurance.InsurancePolicyNo != quarterChauffeurInsurance.InsurancePolicyNo)
                {
                    return true;
                }
                // The private plan flag is always compared, since a bool has no null case to skip.
                if (chauffeurInsurance.HasPrivateChauffeurPlan != quarterChauffeurInsurance.HasPrivateChauffeurPlan)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares each postal address field after trimming, so Main St with extra spaces equals
        /// Main St. A field that is null on either side is skipped.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, ChauffeursInsuranceCompanyInfoModel companyModel)
        {
            var postalAddress = defaultCompany.PostalAddress;
            var postalAddressModel = companyModel.PostalAddress;
            if (postalAddress.Street != null && postalAddressModel.Street != null && postalAddress.Street.Trim() != postalAddressModel.Street.Trim())
            {
                return true;
            }
            if (postalAddress.Urbanization != null && postalAddressModel.Urbanization != null && postalAddress.Urbanization.Trim() != postalAddressModel.Urbanization.Trim())
            {
                return true;
            }
            if (postalAddress.City != null && postalAddressModel.City != null && postalAddress.City.Trim() != postalAddressModel.City.Trim())
            {
                return true;
            }
            if (postalAddress.State != null && postalAddressModel.State != null && postalAddress.State.Trim() != postalAddressModel.State.Trim())
            {
                return true;
            }
            if (postalAddress.Zip != null && postalAddressModel.Zip != null && postalAddress.Zip.Trim() != postalAddressModel.Zip.Trim())
            {
                return true;
            }
            string c = postalAddress.Country ?? string.Empty;
            // Country is only compared for a foreign address, with null treated as an empty string
            // on both sides.
            if (postalAddressModel.IsForeign && c.Trim() != (postalAddressModel.Country ?? string.Empty).Trim())
            {
                return true;
            }
            // Reached only when no address field differs; the flag is cleared on the model as a
            // side effect.
            companyModel.HasDifferentCompanyInformation = false;
            return false;
        }

        /// <summary>
        /// The quarter's start and end dates come from the application year, not the model's year.
        /// Only employees flagged as chauffeurs, inactive ones included, have their payrolls in
        /// that range passed to the calculation, which may return null.
        /// </summary>
        private ChauffeursInsurance GetNewChauffeursInsurance(ChauffeursInsuranceModel model, Application app)
        {
            var startEndDates = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);
            var startDate = startEndDates[0];
            var endDate = startEndDates[1];
            var employees = GetEmployees(model.CompanyId).Where(x => x.IsChauffeur).ToList();
            var employeesIds = employees.Select(a => a.Id).ToList();
            var payrolls = GetPayrolls(model.CompanyId, employeesIds, app.Year, startDate, endDate);
            return CalculateChauffeursInsurance.GetDetail(payrolls, employees, model, app);
        }

        private Company GetCompany(string companyId)
        {
            return Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
        }

        private IEnumerable<Employee> GetEmployees(string companyId)
        {
            // Inactive employees are included, so chauffeurs who left during the quarter still
            // have their payrolls counted.
            var employeesFromCompanyIdQueryResult = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = companyId,
                IncludeInactives = true
            });
            return employeesFromCompanyIdQueryResult.Employees.ToList();
        }

        private List<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from, DateTime to)
        {
            // The application year is stored as a string and parsed here; a non-numeric value
            // throws.
            int year = int.Parse(appYear);
            var payrollsByEmployeesIdByPayDateFromToQueryResult = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = companyId,
                EmployeesId = employeesId,
                Year = year,
                PayDateFrom = from,
                PayDateTo = to
            });
            return payrollsByEmployeesIdByPayDateFromToQueryResult.Payrolls.ToList();
        }

    }
}
