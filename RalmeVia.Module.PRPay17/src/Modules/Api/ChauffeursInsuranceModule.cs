/*
 * Serves a Nancy API for a quarterly chauffeurs insurance report: it loads or builds a company's
 * report for a quarter, recalculates payment amounts, saves it, renders it as PDF and exports it
 * as a text file. Route handlers read the company and quarter from the query string or the bound
 * ChauffeursInsuranceModel, reach storage only through Bus queries, commands and sagas, and
 * convert between entities and models with this.Map. When no report is stored, or a stored one is
 * unlocked, GetNewChauffeursInsurance rebuilds the details from the quarter's chauffeur payrolls.
 * The PDF routes share GetPdf and GetSelfEmployedPdf, which fill a template and, above ten detail
 * rows, append an RDL-built annex. The efileDownloadCookie cookie, written by /digitalfile and
 * read by GetEFileDownloadedCookie, numbers repeated downloads of the same file.
 */
using FileHelpers;
using Nancy;
using Nancy.Cookies;
using Nancy.ModelBinding;
using Nancy.Responses;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Export;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Defines the <see cref="ChauffeursInsuranceModule" />
    /// </summary>
    public class ChauffeursInsuranceModule : Nancy.NancyModule
    {
        #region Constructor    

        /// <summary>
        /// Initializes a new instance of the <see cref="ChauffeursInsuranceModule"/> class.
        /// </summary>
        public ChauffeursInsuranceModule(TextExporter exporter)
           : base(RoutesConfig.Instance.ApiChauffeursIns)
        {
            // Routes are relative to the ApiChauffeursIns base path, and the injected exporter is
            // captured by the /digitalfile handler. This route returns the report for the quarter
            // in the URL, mixing any stored report with the current company record, and answers
            // 400 when the companyId query value matches no company.
            this.Get["/q/{quarter}"] = o =>
            {
                string companyId = Request.Query["companyId"];
                Company defaultCompany = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                if (defaultCompany == null)
                {
                    return Response.BadRequestAsJson("Company not found.");
                }

                ChauffeursInsurance m;
                ChauffeursInsuranceQuery query = new ChauffeursInsuranceQuery
                {
                    CompanyId = companyId,
                    Quarter = o.quarter
                };
                m = Bus.Query<ChauffeursInsurance>(query);

                // With no stored report, a new one is built in memory only; this handler does not
                // save it. Its company info is copied from the current company, and
                // PrintDateOnForms is false when the application has no SystemSetup.
                if (m == null)
                {
                    m = new ChauffeursInsurance
                    {
                        Quarter = o.quarter,
                        CompanyInformation = this.Map<Company, ChauffeursInsuranceCompanyInfo>(defaultCompany)
                    };

                    Application app = Bus.Query<Application>(new ApplicationQuery());

                    // Convert.ToInt32 throws FormatException when the application year is not
                    // numeric.
                    m.Year = Convert.ToInt32(app.Year);
                    m.CompanyInformation.PrintDateOnForms = app.SystemSetup != null && app.SystemSetup.PrintDateOnForms;
                }

                var model = this.Map<ChauffeursInsurance, ChauffeursInsuranceModel>(m);

                // Name and EIN always come from the current company record, so a stored report
                // shows the company's present values rather than those it was saved with.
                model.CompanyInformation.CompanyName = defaultCompany.Name;
                model.CompanyInformation.EIN = defaultCompany.EIN;
                // AddressChange is computed first: HasAddressChange may set
                // HasDifferentCompanyInformation to false, and the next assignment then overwrites
                // that flag with the combined result of both checks.
                model.CompanyInformation.AddressChange = HasAddressChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.HasDifferentCompanyInformation = HasDifferentCompanyInformation(defaultCompany, model.CompanyInformation) ||
                model.CompanyInformation.AddressChange;

                return Response.AsJson(model, HttpStatusCode.OK);
            };

            // Serves the blank chauffeur form. When the watermark saga says so, the template is
            // regenerated with only a watermark map; otherwise the template file's bytes are sent
            // as they are.
            this.Get["/pdf"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    var output = Generator.Generate(
                        Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\Chauffeur.pdf",
                        WatermarkEmptyPdfMapping.GetMaps(new WatermarkEmptyPdf { HasWatermark = true }),
                        forCloud: true);
                    // The watermarked PDF is produced before the response is built, so the stream
                    // factory just hands back the ready stream; the plain branch reads the file
                    // only when the response is written.
                    MemoryStream chauffeurPdfStream = new MemoryStream(output.PdfData);

                    return new FileResponse(() => chauffeurPdfStream, "application/pdf", "ChauffeurInsurance_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\Chauffeur.pdf")), "application/pdf", "ChauffeurInsurance_blank.pdf", forceDownload);
                }
            };

            // Same as /pdf, but with the ChauffeurSelf template and file name.
            this.Get["/pdfself"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    var output = Generator.Generate(
                    Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\ChauffeurSelf.pdf",
                    WatermarkEmptyPdfMapping.GetMaps(new WatermarkEmptyPdf { HasWatermark = true }),
                    forCloud: true);
                    MemoryStream chauffeurPdfStream = new MemoryStream(output.PdfData);

                    return new FileResponse(() => chauffeurPdfStream, "application/pdf", "ChauffeurSelf_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\ChauffeurSelf.pdf")), "application/pdf", "ChauffeurSelf_blank.pdf", forceDownload);
                }
            };

            // Recalculates the credit memo fields without saving anything. With a credit memo,
            // TotalTaxDue 120 and ExcessPaid 20 give PaymentAmount 100; without one, ExcessPaid
            // becomes 0 and ReceiptNumber empty, while PaymentAmount keeps whatever value was
            // posted.
            this.Post["/calccredit"] = _ =>
            {
                var model = this.Bind<ChauffeursInsuranceModel>();

                if (model.HaveCreditMemo == true)
                {
                    model.PaymentAmount = model.TotalTaxDue - model.ExcessPaid;
                }
                else
                {
                    model.ExcessPaid = 0;
                    model.ReceiptNumber = string.Empty;
                }

                return Response.AsJson(model, HttpStatusCode.OK);
            };

            // Returns the form for the posted quarter. A stored report is recalculated from
            // payroll only while its quarter is unlocked; a locked one is returned as stored. With
            // no stored report, a new one is computed but not saved here.
            this.Post["/form"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                ChauffeursInsuranceModel form = this.Bind<ChauffeursInsuranceModel>();

                ChauffeursInsurance entity = Bus.Query<ChauffeursInsurance>(
                    new ChauffeursInsuranceQuery
                    {
                        CompanyId = companyId,
                        Quarter = form.Quarter
                    });

                var isQuarterLocked = Bus.Query<bool>(
                    new CompanyQuarterLockedStatusQuery
                    {
                        CompanyId = companyId,
                        Quarter = form.Quarter
                    });

                var app = Bus.Query<Application>(new ApplicationQuery());

                if (entity == null)
                {
                    // With nothing stored, the details are computed from payroll; if the
                    // calculation yields null, an empty report carries only the quarter, year and
                    // company id from the posted form. Either way the company info comes from the
                    // posted form, not the company record.
                    ChauffeursInsurance newForm = GetNewChauffeursInsurance(form, app);

                    if (newForm != null)
                        entity = this.Map<ChauffeursInsurance>(newForm);
                    else
                        entity = new ChauffeursInsurance
                        {
                            Quarter = form.Quarter,
                            Year = form.Year,
                            CompanyId = form.CompanyId
                        };

                    entity.CompanyInformation = this.Map<ChauffeursInsuranceCompanyInfo>(form.CompanyInformation);
                }
                else if (!isQuarterLocked)
                {
                    // The stored Id is put on the posted model before that model is handed to the
                    // calculation, so the calculation receives the stored report's Id.
                    form.Id = entity.Id;

                    ChauffeursInsurance newForm = GetNewChauffeursInsurance(form, app);
                    // When the recalculation returns null, the stored entity stays as loaded,
                    // including its stored company info.
                    if (newForm != null)
                    {
                        entity = newForm;
                        entity.CompanyInformation = this.Map<ChauffeursInsuranceCompanyInfo>(form.CompanyInformation);
                    }
                }

                // The two-argument Map maps the entity onto the bound form instance, which is then
                // returned.
                form = this.Map<ChauffeursInsurance, ChauffeursInsuranceModel>(entity, form);

                if (form != null)
                {
                    // TotalEmployees counts every detail row. HasSelfEmployees follows
                    // IsSelfEmployed only when there is at least one row, and both flags are false
                    // for a null or empty list.
                    if (form.Details != null && form.Details.Any())
                    {
                        form.TotalEmployees = form.Details.Count();
                        form.HasChauffeurs = true;
                        form.HasSelfEmployees = form.IsSelfEmployed;
                    }
                    else
                    {
                        form.HasSelfEmployees = false;
                        form.HasChauffeurs = false;
                    }

                    // Builds the base e-file name: account A1, application year Y and quarter 2
                    // give "A1-Y-2-01", and a missing account leaves the first part empty.
                    // GetEFileDownloadedCookie then raises the trailing number if the cookie
                    // already names this file.
                    string downloadFile = string.Format("{0}-{1}-{2}-01", form.CompanyInformation.QuarterChauffeurInsurance?.AccountNo, app.Year, form.Quarter);
                    form.FileName = GetEFileDownloadedCookie(downloadFile);
                }

                return Response.AsJson(form, HttpStatusCode.OK);
            };

            // Saves the posted report. The payment amount is always recomputed here. Without a
            // credit memo, ExcessPaid is zeroed first, so TotalTaxDue 120 gives PaymentAmount 120.
            // With a memo and ExcessPaid 20, it gives 100.
            this.Post["/"] = _ =>
            {
                ChauffeursInsuranceModel model = this.Bind<ChauffeursInsuranceModel>();

                if (model.HaveCreditMemo != true)
                {
                    model.ExcessPaid = 0;
                    model.ReceiptNumber = string.Empty;
                }

                model.PaymentAmount = model.TotalTaxDue - model.ExcessPaid;

                ChauffeursInsurance form = this.Map<ChauffeursInsurance>(model);

                // The companyId query value is only checked for presence; the lock check and the
                // save use CompanyId from the posted body.
                if ((string)Request.Query["companyId"] == null || form == null)
                {
                    return HttpStatusCode.BadRequest;
                }

                // FileName is read before mapping so it can be put back on the model rebuilt after
                // saving.
                string downloadFile = model.FileName;

                // An empty Id from the client is sent to the save command as null.
                form.Id = string.IsNullOrEmpty(form.Id) ? null : form.Id;

                var isQuarterLocked = Bus.Query<bool>(new CompanyQuarterLockedStatusQuery
                {
                    CompanyId = form.CompanyId,
                    Quarter = form.Quarter
                });

                // A locked quarter is rejected before any value is changed or saved.
                if (isQuarterLocked)
                {
                    return Response.BadRequestAsJson("Quarter is locked.");
                }

                //Validates if the employer selects a private chauffeur's plan
                //disables all calcs selecting the private chauffeur plan
                if (form.CompanyInformation.QuarterChauffeurInsurance != null && form.CompanyInformation.QuarterChauffeurInsurance.HasPrivateChauffeurPlan == true)
                {
                    // All amounts, the total weeks and the credit memo flag are zeroed. Each
                    // detail row keeps its other data but gets zero weeks before the save.
                    form.HaveCreditMemo = false;
                    form.ExcessPaid = 0;
                    form.TotalTaxDue = 0;
                    form.PaymentAmount = 0;
                    form.TotalWeeksPaid = 0;

                    foreach (ChauffeursInsuranceDetail detail in form.Details)
                    {
                        detail.Weeks = 0;
                    }
                }

                // The save is dispatched with Bus.Send, and the response is then built from the
                // form that was sent, not from a reloaded record.
                Bus.Send(new ChauffeursInsuranceSaveCommand { ChauffeursInsurance = form });

                model = this.Map<ChauffeursInsuranceModel>(form);

                if (model != null)
                {
                    // Same flag rules as in /form: the count and HasChauffeurs need at least one
                    // row, and HasSelfEmployees follows IsSelfEmployed only then.
                    if (model.Details != null && model.Details.Any())
                    {
                        model.TotalEmployees = model.Details.Count();
                        model.HasChauffeurs = true;
                        model.HasSelfEmployees = model.IsSelfEmployed;
                    }
                    else
                    {
                        model.HasSelfEmployees = false;
                        model.HasChauffeurs = false;
                    }

                    model.FileName = downloadFile;
                }

                return Response.AsJson(model, HttpStatusCode.OK);
            };

            // Renders a saved report, looked up by the id query value, as the main chauffeur PDF.
            // An unknown id returns a no-data message in the configured language.
            this.Get["/pdfform"] = _ =>
            {
                string Id = Request.Query["id"];

                ChauffeursInsurance form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = Id });

                if (form == null)
                {
                    Application app = Bus.Query<Application>(new ApplicationQuery());

                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }
                else
                {
                    bool forceDownload = Request.Query["forceDownload"];

                    // The account number falls back to a string of ten zeros when the report has
                    // no quarter chauffeur insurance info. Account 123, year Y and quarter 3 give
                    // ChauffeurRep_123_Y_Q3.pdf.
                    string filename = string.Format("ChauffeurRep_{0}_{1}_Q{2}.pdf",
                        form.CompanyInformation.QuarterChauffeurInsurance != null ? form.CompanyInformation.QuarterChauffeurInsurance.AccountNo : "0000000000",
                         form.Year,
                         form.Quarter);

                    byte[] pdfOutput = GetPdf(form);

                    MemoryStream chauffeurPdfStream = new MemoryStream(pdfOutput);

                    return new FileResponse(() => chauffeurPdfStream, "application/pdf", filename, forceDownload);
                }
            };

            // Same lookup and error handling as /pdfform, but renders the ChauffeurSelf form
            // through GetSelfEmployedPdf.
            this.Get["/pdfformself"] = _ =>
            {
                string Id = Request.Query["id"];

                ChauffeursInsurance form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = Id });

                if (form == null)
                {
                    Application app = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }
                else
                {
                    string filename = string.Format("ChauffeurSelf_{0}_{1}_Q{2}.pdf",
                        form.CompanyInformation.QuarterChauffeurInsurance != null ? form.CompanyInformation.QuarterChauffeurInsurance.AccountNo : "0000000000",
                    form.Year,
                         form.Quarter);

                    bool forceDownload = Request.Query["forceDownload"];
                    byte[] pdfOutputSE = GetSelfEmployedPdf(form);

                    MemoryStream chauffeurSEPdfStream = new MemoryStream(pdfOutputSE);

                    return new FileResponse(() => chauffeurSEPdfStream, "application/pdf", filename, forceDownload);
                }
            };

            // Renders the main PDF and, when the report has a detail whose EmployeeType is "2",
            // appends the ChauffeurSelf PDF after it.
            this.Get["/pdfmerged"] = _ =>
            {
                string Id = Request.Query["id"];

                ChauffeursInsurance form = Bus.Query<ChauffeursInsurance>(new ChauffeursInsuranceQuery { ChauffeursInsuranceId = Id });

                if (form == null)
                {
                    Application app = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
                }
                else
                {
                    string filename = string.Format("ChauffeurMerged_{0}_{1}_Q{2}.pdf",
                        form.CompanyInformation.QuarterChauffeurInsurance != null ? form.CompanyInformation.QuarterChauffeurInsurance.AccountNo : "0000000000",
                        form.Year, form.Quarter);

                    byte[] pdfOutputMerged = GetMergedPdf(form);

                    bool forceDownload = Request.Query["forceDownload"];
                    MemoryStream chauffeurMergedPdfStream = new MemoryStream(pdfOutputMerged);

                    return new FileResponse(() => chauffeurMergedPdfStream, "application/pdf", filename, forceDownload);
                }
            };

            // Exports the report as a text file for e-filing; the id query value is passed to the
            // exporter as the company id. The View and Demo license states are refused before any
            // export is attempted.
            Get["/digitalfile"] = _ =>
            {
                String companyId = Request.Query["id"];
                var saga = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                if (saga == LicenseStatus.View || saga == LicenseStatus.Demo)
                {
                    return Response.BadRequestAsJson("Create a File is disable in DEMO mode");
                }
                try
                {
                    var result = exporter.Export(ExportType.ChauffeursInsurance, companyId);
                    // A missing export result yields a JSON message with the default status rather
                    // than an error status.
                    if (result == null)
                    {
                        return Response.AsJson("Chauffeurs Insurance Tax Report not found.");
                    }

                    // Any export messages are returned as an error list instead of a file.
                    if (result.MessageList.Count > 0)
                    {
                        return Response.AsJson<ExportResultModel>(new ExportResultModel { Errors = result.MessageList.ToArray() });
                    }
                    else
                    {
                        var filename = result.FileName;

                        string downloadFile = GetEFileDownloadedCookie(filename);

                        // The cookie-derived name is used only when it is longer than eight
                        // characters; otherwise the exporter's own FileName is kept.
                        filename = downloadFile.Length > 8 ? downloadFile : filename;

                        var response = new StreamResponse(() => result.OutputStream, "application/text")
                                        .WithHeader("Content-Disposition", "inline; filename=" + filename + ".txt");

                        // The name sent is stored in efileDownloadCookie for one day, so the next
                        // export or /form call for the same base name gets the following number. A
                        // fileDownload cookie set to true is added as well.
                        var cookie = new NancyCookie("efileDownloadCookie", downloadFile)
                        {
                            Expires = DateTime.Now.AddDays(1)
                        };

                        response.Cookies.Add(cookie);
                        response.AddCookie("fileDownload", "true");

                        return response;
                    }

                }
                catch (FileHelpersException ex)
                {
                    // File format errors from the exporter come back as an error list with status
                    // 200, the same shape as the message case.
                    return Response.AsJson<ExportResultModel>(new ExportResultModel { Errors = new string[] { ex.Message } }, Nancy.HttpStatusCode.OK);
                }
            };
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the ChauffeurSelf PDF for a saved report. It maps the report to a model, moves
        /// the rows into an annex when there are more than ten, and blanks the names of Self rows.
        /// It then adds the watermark and policy text, fills the template and appends the annex.
        /// </summary>
        private byte[] GetSelfEmployedPdf(ChauffeursInsurance form)
        {
            var model = this.Map<ChauffeursInsuranceModel>(form);

            var company = this.Map<CompanyEditModel>(GetCompany(form.CompanyId));

            // Any detail with EmployeeType "2" becomes SelfEmployeeInfo, and with several the last
            // one wins. The later loop can still replace it with a row whose ChauffeurTypeId is
            // Self.
            foreach (ChauffeursInsuranceDetailModel detail in model.Details)
            {
                if (detail.EmployeeType == "2")
                {
                    model.SelfEmployeeInfo = detail;
                }
            }

            List<ChauffeursInsuranceModel> pdfattachedModels = new List<ChauffeursInsuranceModel>();

            // The row count is taken before GetPDFAttachedDetails, because that call replaces
            // model.Details with a single placeholder row when there are more than ten.
            var employeeCount = model.Details.Count;

            // Returns one annex row per detail, or an empty list for ten rows or fewer.
            List<ChauffeursInsuranceModel> pdfAttachedList = GetPDFAttachedDetails(company, model);

            if (pdfAttachedList.Count > 0)
            {
                pdfattachedModels = pdfAttachedList;
            }

            List<ChauffeursInsuranceDetailModel> detailModel = new List<ChauffeursInsuranceDetailModel>();

            // Every row is added in its original order. Rows of ChauffeurType.Self also become
            // SelfEmployeeInfo and have their names blanked. A detail model is a class, since its
            // properties are set inside foreach, so SelfEmployeeInfo is the same object and shows
            // the blank names too.
            foreach (ChauffeursInsuranceDetailModel detail in model.Details)
            {
                // A null EmployeeType defaults to "1" before the PDF mapping reads it.
                detail.EmployeeType = detail.EmployeeType ?? "1";
                if (detail.ChauffeurTypeId != (int)ChauffeurType.Self)
                {
                    detailModel.Add(detail);
                }
                else
                {
                    model.SelfEmployeeInfo = detail;
                    detail.LastName = "";
                    detail.SecondLastName = "";
                    detail.FirstName = "";
                    detail.MiddleName = "";
                    detailModel.Add(detail);
                }
            }

            // Details is replaced only when at least one row was seen; an empty list is left as it
            // was.
            if (detailModel.Count > 0)
            {
                model.Details = detailModel;
            }

            // The watermark decision comes from a licensing saga for the current module.
            var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            var taxReportPdf = new ChauffeursInsurancePdf
            {
                TaxReport = model,
                HasWatermark = hasWatermark
            };

            // For a private chauffeur plan, a policy line is added. It is labelled "Policy" when
            // the preferred LanguageId is 1 and "Póliza" otherwise, so policy P-9 gives "Policy:
            // P-9" in the first case.
            if (model.CompanyInformation.QuarterChauffeurInsurance?.HasPrivateChauffeurPlan == true)
            {
                var language = Bus.Query<Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId == 1 ? "Policy" : "Póliza";
                taxReportPdf.InsurancePolicyNoMsg = string.Format("{0}: {1}", language, model.CompanyInformation.QuarterChauffeurInsurance.InsurancePolicyNo);
            }

            // A report with no CompanyId is rendered from an empty model with no rows, so the
            // template is still filled, but without report data.
            if (string.IsNullOrEmpty(taxReportPdf.TaxReport.CompanyId))
            {
                taxReportPdf.TaxReport = new ChauffeursInsuranceModel();
                taxReportPdf.TaxReport.Details = new List<ChauffeursInsuranceDetailModel>();
            }

            var output = Generator.Generate(
                        Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\ChauffeurSelf.pdf",
                        ChauffeursInsurancePdfMapping.GetMaps(taxReportPdf),
                        forCloud: true).PdfData;

            // The annex is appended only above ten rows, matching GetPDFAttachedDetails. Eleven
            // rows give the form page plus an eleven-row landscape annex; ten rows give the form
            // alone.
            if (employeeCount > 10)
            {
                output = Merger.Merge(new List<byte[]> { output, GetChauffeurTaxReportPdfAttachedList(pdfattachedModels) }, forCloud: true, forceLandscapeOrientation: true);
            }

            return output;
        }

        /// <summary>
        /// Builds the main chauffeur PDF with the same steps as GetSelfEmployedPdf, but without the
        /// first EmployeeType "2" scan and with the Chauffeur template.
        /// </summary>
        private byte[] GetPdf(ChauffeursInsurance form)
        {
            var model = this.Map<ChauffeursInsuranceModel>(form);

            var company = this.Map<CompanyEditModel>(GetCompany(form.CompanyId));

            // Counted before GetPDFAttachedDetails can shrink Details to one placeholder row.
            var employeeCount = model.Details.Count;

            #region Annex 10 or more employees

            // Annex rows are produced only when there are more than ten details; otherwise the
            // list stays empty and is not used.
            List<ChauffeursInsuranceModel> pdfattachedModels = new List<ChauffeursInsuranceModel>();

            List<ChauffeursInsuranceModel> pdfAttachedList = GetPDFAttachedDetails(company, model);

            if (pdfAttachedList.Count > 0)
            {
                pdfattachedModels = pdfAttachedList;
            }
            #endregion

            List<ChauffeursInsuranceDetailModel> detailModel = new List<ChauffeursInsuranceDetailModel>();

            // Defaults EmployeeType to "1" and keeps every row in order. Self rows become
            // SelfEmployeeInfo, and their names are blanked on that shared object.
            foreach (ChauffeursInsuranceDetailModel detail in model.Details)
            {
                detail.EmployeeType = detail.EmployeeType ?? "1";

                if (detail.ChauffeurTypeId != (int)ChauffeurType.Self)
                {
                    detailModel.Add(detail);
                }
                else
                {
                    model.SelfEmployeeInfo = detail;
                    detail.LastName = "";
                    detail.SecondLastName = "";
                    detail.FirstName = "";
                    detail.MiddleName = "";
                    detailModel.Add(detail);
                }
            }

            if (detailModel.Count > 0)
            {
                model.Details = detailModel;
            }

            var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

            var taxReportPdf = new ChauffeursInsurancePdf
            {
                TaxReport = model,
                HasWatermark = hasWatermark
            };

            // Adds the same language-dependent policy line as the self-employed PDF when the
            // company has a private chauffeur plan.
            if (model.CompanyInformation.QuarterChauffeurInsurance?.HasPrivateChauffeurPlan == true)
            {
                var language = Bus.Query<Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId == 1 ? "Policy" : "Póliza";
                taxReportPdf.InsurancePolicyNoMsg = string.Format("{0}: {1}", language, model.CompanyInformation.QuarterChauffeurInsurance.InsurancePolicyNo);
            }

            // Without a CompanyId, the template is filled from an empty model with no rows.
            if (string.IsNullOrEmpty(taxReportPdf.TaxReport.CompanyId))
            {
                taxReportPdf.TaxReport = new ChauffeursInsuranceModel();
                taxReportPdf.TaxReport.Details = new List<ChauffeursInsuranceDetailModel>();
            }

            var output = Generator.Generate(
                        Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\Chauffeur.pdf",
                        ChauffeursInsurancePdfMapping.GetMaps(taxReportPdf),
                        forCloud: true).PdfData;

            // The annex built earlier from the original rows is appended in landscape only when
            // the original count was above ten.
            if (employeeCount > 10)
            {
                output = Merger.Merge(new List<byte[]> { output, GetChauffeurTaxReportPdfAttachedList(pdfattachedModels) }, forCloud: true, forceLandscapeOrientation: true);
            }

            return output;
        }

        /// <summary>
        /// Combines both forms: the main PDF always, plus the ChauffeurSelf PDF when any mapped
        /// detail has EmployeeType "2".
        /// </summary>
        private byte[] GetMergedPdf(ChauffeursInsurance form)
        {
            // Mapped here only to test for an EmployeeType "2" row before GetPdf runs.
            var chauffeurModel = this.Map<ChauffeursInsuranceModel>(form);
            byte[] pdfOutput = GetPdf(form);

            // The self-employed form is generated only in this case and merged after the main
            // form, with landscape orientation forced.
            if (chauffeurModel.Details.Any(x => x.EmployeeType == "2"))
            {
                pdfOutput = Merger.Merge(new List<byte[]>
                {
                    pdfOutput, GetSelfEmployedPdf(form)
                }, forCloud: true, forceLandscapeOrientation: true);
            }

            return pdfOutput;
        }

        /// <summary>
        /// With more than ten details, produces one annex model per row, holding company name, EIN,
        /// quarter end, SSN, license and weeks, and collapses model.Details into one placeholder
        /// row. A nine-character EIN is formatted with ToEIN. Names are empty for Self rows and
        /// EmployeeType "2" rows; otherwise they read "Last Second, First Middle".
        /// </summary>
        private List<ChauffeursInsuranceModel> GetPDFAttachedDetails(CompanyEditModel company, ChauffeursInsuranceModel model)
        {
            List<ChauffeursInsuranceModel> pdfattachedModels = new List<ChauffeursInsuranceModel>();

            var detailsList = model.Details;

            if (detailsList.Count > 10)
            {
                foreach (ChauffeursInsuranceDetailModel detail in detailsList)
                {
                    pdfattachedModels.Add(
                    new ChauffeursInsuranceModel
                    {
                        CompanyName = company.Name,
                        EIN = company.EIN.Length == 9 ? company.EIN.ToEIN() : company.EIN,
                        QuarterEnd = model.QuarterEnd,
                        SSN = detail.SSN,
                        EmployeeName = detail.ChauffeurTypeId == (int)ChauffeurType.Self || detail.EmployeeType == "2" ? string.Empty : string.Format("{0} {1}, {2} {3}", detail.LastName, detail.SecondLastName, detail.FirstName, detail.MiddleName),
                        LicenseNumber = detail.LicenseNumber,
                        TotalWeeksPaid = detail.Weeks
                    });

                    // Also records the last EmployeeType "2" row as SelfEmployeeInfo, since the
                    // rows are about to be removed from Details.
                    if (detail.EmployeeType == "2")
                    {
                        model.SelfEmployeeInfo = detail;
                    }
                }

                // The form page now lists a single row whose only value is LastName "Ver anejo";
                // the callers' employeeCount still holds the original count.
                model.Details = new List<ChauffeursInsuranceDetailModel> { new ChauffeursInsuranceDetailModel { LastName = "Ver anejo" } };
            }

            return pdfattachedModels;
        }

        /// <summary>
        /// Renders the annex rows through ChauffeursInsuranceTaxReportAtachedList.rdl into PDF
        /// bytes, binding them as data set dsTaxReport of data source dsReport.
        /// </summary>
        private byte[] GetChauffeurTaxReportPdfAttachedList(List<ChauffeursInsuranceModel> model)
        {
            List<ReportSource> sources = new List<ReportSource>
                {
                    new ReportSource { DataMember = "dsTaxReport", DataSourceId = "dsReport", Name = "dsTaxReport", Value = model }
                };

            ReportBuilder builder = new ReportBuilder
            {
                ReportDisplayName = "dsTaxReport"
            };

            return builder.SetRdlReportToBytes(null, sources, "ChauffeursInsuranceTaxReportAtachedList.rdl", "Pdf");
        }

        /// <summary>
        /// Returns the next download name when efileDownloadCookie names the same file, or the
        /// input unchanged otherwise. Input "A-Y-2-01" and cookie "A-Y-2-01" both have the base
        /// "A-Y-2" once their last three characters are dropped. The two characters at three from
        /// the end, "-0", parse as 0, so the last two, "01", become "02", giving "A-Y-2-02". Any
        /// exception, such as a string under three characters or a non-numeric part, is swallowed.
        /// </summary>
        private string GetEFileDownloadedCookie(string downloadFile)
        {
            try
            {
                if (this.Request.Cookies["efileDownloadCookie"] != null)
                {
                    string cookieDownloadFile = this.Request.Cookies["efileDownloadCookie"];
                    if (cookieDownloadFile != null)
                    {
                        string cookies = cookieDownloadFile.Substring(0, cookieDownloadFile.Length - 3);
                        string file = downloadFile.Substring(0, downloadFile.Length - 3);
                        if (cookies == file)
                        {
                            string down;
                            // When the two characters starting three from the end parse to a
                            // positive number, that number is incremented instead; a cookie ending
                            // in "150" gives the suffix "16".
                            if (int.Parse(cookieDownloadFile.Substring(cookieDownloadFile.Length - 3, 2)) <= 0)
                            {
                                down = (int.Parse(cookieDownloadFile.Substring(cookieDownloadFile.Length - 2, 2)) + 1).ToString("00");
                            }
                            else
                            {
                                down = (int.Parse(cookieDownloadFile.Substring(cookieDownloadFile.Length - 3, 2)) + 1).ToString("00");
                            }

                            downloadFile = string.Format("{0}-{1}", cookies, down);
                        }
                    }
                }
            }
            catch { }

            return downloadFile;
        }

        /// <summary>
        /// Reports whether the report's chauffeur insurance info differs from the company's
        /// QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance record. Account, reference and
        /// policy numbers count only when the company's value is non-null, while
        /// HasPrivateChauffeurPlan is always compared. When the company has no such record, the
        /// result is false.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, ChauffeursInsuranceCompanyInfoModel companyModel)
        {
            if (defaultCompany.QuarterlyInformation?.PRLaborDepartment != null && defaultCompany.QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance != null)
            {
                QuarterChauffeurInsurance quarterCompanyInfo = defaultCompany.QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance;
                QuarterChauffeurInsuranceModel quarterReportCompanyInfo = companyModel.QuarterChauffeurInsurance;

                if (quarterCompanyInfo.AccountNo != null && quarterCompanyInfo.AccountNo != quarterReportCompanyInfo.AccountNo)
                {
                    return true;
                }

                if (quarterCompanyInfo.ReferenceNo != null && quarterCompanyInfo.ReferenceNo != quarterReportCompanyInfo.ReferenceNo)
                {
                    return true;
                }

                if (quarterCompanyInfo.InsurancePolicyNo != null && quarterCompanyInfo.InsurancePolicyNo != quarterReportCompanyInfo.InsurancePolicyNo)
                {
                    return true;
                }

                if (quarterCompanyInfo.HasPrivateChauffeurPlan != quarterReportCompanyInfo.HasPrivateChauffeurPlan)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reports whether the report's postal address differs from the company's. Street,
        /// Urbanization, City, State and Zip are compared after trimming, and only when both sides
        /// are non-null, so "Main St " matches "Main St". Country is compared only for a foreign
        /// address, with a null company country taken as empty. When nothing differs, this also
        /// sets HasDifferentCompanyInformation to false on the report model.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, ChauffeursInsuranceCompanyInfoModel companyModel)
        {
            Address originalAddressModel = defaultCompany.PostalAddress;
            AddressModel editableAddressModel = companyModel.PostalAddress;

            if (originalAddressModel.Street != null && editableAddressModel.Street != null && originalAddressModel.Street.Trim() != editableAddressModel.Street.Trim())
            {
                return true;
            }

            if (originalAddressModel.Urbanization != null && editableAddressModel.Urbanization != null && originalAddressModel.Urbanization.Trim() != editableAddressModel.Urbanization.Trim())
            {
                return true;
            }

            if (originalAddressModel.City != null && editableAddressModel.City != null && originalAddressModel.City.Trim() != editableAddressModel.City.Trim())
            {
                return true;
            }

            if (originalAddressModel.State != null && editableAddressModel.State != null && originalAddressModel.State.Trim() != editableAddressModel.State.Trim())
            {
                return true;
            }

            if (originalAddressModel.Zip != null && editableAddressModel.Zip != null && originalAddressModel.Zip.Trim() != editableAddressModel.Zip.Trim())
            {
                return true;
            }

            var country = originalAddressModel.Country ?? string.Empty;
            if (editableAddressModel.IsForeign && country.Trim() != editableAddressModel.Country.Trim())
            {
                return true;
            }

            companyModel.HasDifferentCompanyInformation = false;

            return false;
        }

        /// <summary>
        /// Computes a report from payroll. It gets the quarter's start and end dates for the
        /// application year and takes every company employee flagged IsChauffeur, inactive ones
        /// included. It then loads their payrolls paid within those dates and lets
        /// CalculateChauffeursInsurance.GetDetail build the entity, which callers treat as possibly
        /// null.
        /// </summary>
        private ChauffeursInsurance GetNewChauffeursInsurance(ChauffeursInsuranceModel model, Application app)
        {
            DateTime[] datesFromQuarter = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);
            DateTime quarterStartDate = datesFromQuarter[0];
            DateTime quarterEndDate = datesFromQuarter[1];

            List<Employee> chauffeurs = GetEmployees(model.CompanyId).Where(x => x.IsChauffeur == true).ToList();

            List<string> chauffeurIds = chauffeurs.Select(a => a.Id).ToList();

            return CalculateChauffeursInsurance.GetDetail(GetPayrolls(model.CompanyId, chauffeurIds, app.Year, quarterStartDate, quarterEndDate), chauffeurs, model, app);
        }

        private Company GetCompany(string companyId)
        {
            return Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
        }

        private IEnumerable<Employee> GetEmployees(string companyId)
        {
            return Bus.Query<EmployeesAllFromCompanyIdQueryResult>(
                new EmployeesAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    IncludeInactives = true
                }).Employees.ToList();
        }

        /// <summary>
        /// appYear must parse as an integer, or int.Parse throws FormatException. The query filters
        /// payrolls by company, employee ids, that year and the pay date range.
        /// </summary>
        private List<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from, DateTime to)
        {
            int year = int.Parse(appYear);

            return Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(
                new PayrollsByEmployeesIdByPayDateFromToQuery
                {
                    CompanyId = companyId,
                    EmployeesId = employeesId,
                    Year = year,
                    PayDateFrom = from,
                    PayDateTo = to
                }).Payrolls.ToList();
        }
        #endregion
    }
}
