/*
 * Serves the HTTP endpoints for the CFSE annual report under the route base from RoutesConfig.
 * Handlers read query strings or bound bodies, go through Bus queries, sagas and commands, and use
 * Map to move between entities and models. One path builds the editable company view from the
 * saved report, the company record and the active preparers. Other handlers save the report,
 * manage the codes list and render the payroll report. PDF handlers fill templates in the Pdf
 * folder beside the assembly with Generator and join pages with Merger; both payroll lookups use
 * the period from July 1 of the year before the application year to June 30 of the application
 * year.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FluentValidation.Results;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.CFSE;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Models.Preparer;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.RdlBuilder;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Utils.CustomResponses;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Every route is registered in the constructor, so the handlers are lambdas that share the
    /// module's Request, Response and Bus.
    /// </summary>
    public class CFSEModule : NancyModule
    {
        /// <summary>
        /// Route keys such as "/license" are relative to the base path passed to NancyModule.
        /// </summary>
        public CFSEModule()
            : base(RoutesConfig.Instance.ApiCfse) {

            Get["/license"] = _ =>
            {
                // The LicenseStatus result is turned into a string and wrapped as { Value } so the
                // client gets a JSON object rather than a bare enum.
                return Response.AsJson(new { Value = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }).ToString() }, HttpStatusCode.OK);
            };

            Get["/companyInfo"] = _ =>
            {
                // The query value is cast to string; a missing companyId or an unknown company
                // both end in 400.
                var companyId = (string)Request.Query["companyId"];
                var defaultCompany = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});
                if (companyId == null || defaultCompany == null)
                    return HttpStatusCode.BadRequest;

                var application = Bus.Query<Application>(new ApplicationQuery());
                
                var cfse = Bus.Query<Data.Entities.CFSE>(new CFSEAnnualReportByCompanyIdQuery {CompanyId = companyId});
                // With no saved report for the company, a new one is seeded from the company
                // record, so a first-time form opens with master data already filled in.
                if (cfse == null)
                {
                    cfse = new Data.Entities.CFSE
                    {
                        CompanyInformation = this.Map<Company, CFSECompanyInfo>(defaultCompany)
                    };
                }
                // Preparers and the change flags are set on the model after mapping, so they are
                // computed on every load and not read from storage.
                var model = this.Map<CFSEModel>(cfse);

                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
                model.CompanyInformation.Preparers = this.Map<List<PreparerEditModel>>(preparers);
                // Each flag compares the company record with the report's company info;
                // HasDifferentCompanyInformation below is true when any of the three is true.
                model.CompanyInformation.PhysicalAddressChange = HasPhysicalAddressChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.PostalAddressChange = HasPostalAddressChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.HasDifferentCompanyInformation = model.CompanyInformation.PhysicalAddressChange || model.CompanyInformation.PostalAddressChange || model.CompanyInformation.CompanyNameChange;
                // Without a stored due date the default is July 20 of the application year, e.g.
                // Year "2022" gives "07/20/2022". The due date uses slashes, while the mailing
                // date on the next line uses dashes and is empty when unset.
                model.CompanyInformation.DueDate = cfse.CompanyInformation.DueDate.HasValue ? cfse.CompanyInformation.DueDate.Value.ToString("MM/dd/yyyy") : new DateTime(int.Parse(application.Year), 7, 20).ToString("MM/dd/yyyy");
                model.CompanyInformation.MailingDate = cfse.CompanyInformation.MailingDate.HasValue ? cfse.CompanyInformation.MailingDate.Value.ToString("MM-dd-yyyy") : string.Empty;

                // A null Id means the report has never been saved, so these defaults apply only to
                // a fresh form and never overwrite saved values.
                if (model.Id == null)
                {
                    model.CompanyInformation.PrintDateOnForms = application.SystemSetup != null && application.SystemSetup.PrintDateOnForms;

                    // The first preparer flagged as default supplies both the PreparerId and the
                    // agent-or-firm section; without one, both are left as mapped.
                    var defaultPreparer = preparers.FirstOrDefault(x => x.IsDefaultPreparer);
                    if (defaultPreparer != null)
                    {
                        model.CompanyInformation.PreparerId = defaultPreparer.Id;
                        model.AgentOrFirm = this.Map<AgentOrFirmModel>(defaultPreparer);
                    }
                    model.Year = int.Parse(application.Year);
                    // If ToNumericId yields 2022 for Year "2022", this gives "2021 - 2022".
                    model.FiscalYear = $"{application.Year.ToNumericId() - 1}" + " - " + application.Year;
                }

                return Response.AsJson(model, HttpStatusCode.OK);
            };

            Get["/pdf"] = _ =>
            {
                // The query value is cast straight to bool and decides whether the file is served
                // as a download or inline.
                var forceDownload = (bool)Request.Query["forceDownload"];
                
                var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                // When watermarks apply, the template is filled with only the watermark map;
                // otherwise the template bytes are served unchanged. Both responses use the name
                // CFSE_blank.pdf.
                if (hasWatermark)
                {
                    var watermarkEmptyPdf = new WatermarkEmptyPdf { HasWatermark = true };
                    // The template path is built from the assembly folder with backslash
                    // separators.
                    Output pdfOut = Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}\\Pdf\\CFSE.pdf", WatermarkEmptyPdfMapping.GetMaps(watermarkEmptyPdf));
                    var ms = new MemoryStream(pdfOut.PdfData);
                    return new FileResponse(() => ms, "application/pdf", "CFSE_blank.pdf", forceDownload);
                }
                return new FileResponse(() => new MemoryStream(File.ReadAllBytes($"{Path.GetDirectoryName(GetType().Assembly.Location)}\\Pdf\\CFSE.pdf")),
                    "application/pdf", "CFSE_blank.pdf", forceDownload);
            };

            Post["/"] = _ => {
                // The body is bound, mapped onto itself and then mapped to the entity that gets
                // saved.
                var result = this.Bind<CFSEModel>();

                // Map - nulls validation
                result = this.Map<CFSEModel>(result);

                var cfse = this.Map<Data.Entities.CFSE>(result);

                // Fill Amount to be paid (Only saved on client site)
                if (cfse.PayrollsSubjectToAssessment != null && cfse.AmountToBePaid == 0)
                {
                    foreach (var payrollSubjectToAssessment in cfse.PayrollsSubjectToAssessment)
                    {
                        // Codes 8811 to 8817 charge Rate per employee, e.g. 3 employees at rate 10
                        // add 30. Any other code treats Rate as a percentage of FinalPayroll, e.g.
                        // 50000 at rate 1.5 adds 750.
                        if (payrollSubjectToAssessment.Code == "8811" || payrollSubjectToAssessment.Code == "8812" || payrollSubjectToAssessment.Code == "8813" || payrollSubjectToAssessment.Code == "8814" || payrollSubjectToAssessment.Code == "8815" || 
                            payrollSubjectToAssessment.Code == "8816" || payrollSubjectToAssessment.Code == "8817")
                        {
                            cfse.AmountToBePaid += payrollSubjectToAssessment.NumberOfEmployees * payrollSubjectToAssessment.Rate;
                        }
                        else
                        {
                            cfse.AmountToBePaid += payrollSubjectToAssessment.FinalPayroll* (payrollSubjectToAssessment.Rate / 100);
                        }
                    }
                }
                // The save goes out as a command through Bus.Send, and the response maps the same
                // entity back, amount included, with status 203.
                Bus.Send(new CFSESaveCommand
                {
                    CFSE = cfse
                });

                return Response.AsJson(this.Map<CFSEModel>(cfse), HttpStatusCode.NonAuthoritativeInformation);
            };

            Get["/pdfForm"] = _ =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];
                var companyId = (string)Request.Query["companyId"];
                // A missing report returns 400 with a no-data message in the configured language.
                var cfse = Bus.Query<Data.Entities.CFSE>(new CFSEAnnualReportByCompanyIdQuery {CompanyId = companyId}).Copy();

                if (cfse == null)
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));
                }

                // The download name joins EIN and year, e.g. CFSE_<EIN>_<Year>.pdf.
                var fileName = string.Format("CFSE_{0}_{1}.pdf", cfse.CompanyInformation.EIN, cfse.Year);

                var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                var pdfFiles = new List<byte[]>();

                // more than 16 rows
                if (cfse.PayrollsSubjectToAssessment.Count > 16)
                {
                    // Ceiling division: 35 rows give 35/16 = 2, plus 1 for the remainder, so 3
                    // pages. Pages 0 and 1 hold 16 rows each and the last holds rows 33 to 35.
                    var numberTimes = (cfse.PayrollsSubjectToAssessment.Count / 16) + ((cfse.PayrollsSubjectToAssessment.Count % 16 == 0) ? 0 : 1);
                    // Every page reuses the same cfse object as Form and replaces its
                    // PayrollsSubjectToAssessment, so this separate full list is what slicing and
                    // the final totals must read.
                    var activitiesWithPayrolls = cfse.PayrollsSubjectToAssessment.Copy();
                    for (var i = 0; i < numberTimes; i++)
                    {
                       // take 16
                        var payrolls = activitiesWithPayrolls.Skip(i * 16).Take(16).Copy();
                       // full form with totals for last page
                        if (i == numberTimes - 1)
                        {
                            // Only the last page uses the full CFSE.pdf template and carries
                            // totals summed over all rows, not just its own slice.
                            var lastPagePdf = new CFSEPdf
                            {
                                Form = cfse,
                                TotalNumberOfEmployees = cfse.NumberOfEmployees,
                                TotalFinalPayroll = activitiesWithPayrolls.Sum(s => s.FinalPayroll),
                                TotalPreliminaryPayroll = activitiesWithPayrolls.Sum(s => s.PreliminaryPayroll),
                                HasWatermark = hasWatermark
                            };
                            // The list is swapped in just before Generate, so each page renders
                            // its own slice even though every page shares one Form object.
                            lastPagePdf.Form.PayrollsSubjectToAssessment = payrolls.ToList();
                            pdfFiles.Add(Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}\\Pdf\\CFSE.pdf", CfsePdfMapping.GetMaps(lastPagePdf)).PdfData);
                            // Ends the loop once the totals page is built.
                            break;
                        }

                        // Pages before the last use the one-page template with zero payroll
                        // totals, so the sums print only once.
                        var cfsePdf = new CFSEPdf
                        {
                            Form = cfse,
                            TotalNumberOfEmployees = cfse.NumberOfEmployees,
                            TotalFinalPayroll = 0,
                            TotalPreliminaryPayroll = 0,
                            HasWatermark = hasWatermark
                        };
                        cfsePdf.Form.PayrollsSubjectToAssessment = payrolls.ToList();
                        pdfFiles.Add(Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}\\Pdf\\CFSE_1pg.pdf", CfsePdfMapping.GetMaps(cfsePdf)).PdfData);
                    }
                    // add more pdfs if needed
                    AddLocationListPdfPage(cfse, pdfFiles);

                    // The merged file keeps list order: form pages first, then any location pages.
                    var mergedBytes = Merger.Merge(pdfFiles, true, true);
                    return new FileResponse(() => new MemoryStream(mergedBytes), "application/pdf", fileName, forceDownload);
                }
                
                // With 16 or fewer rows, a single full form carries the totals for all rows.
                var singleFormPdf = new CFSEPdf
                {
                    Form = cfse,
                    TotalNumberOfEmployees = cfse.NumberOfEmployees,
                    TotalFinalPayroll = cfse.PayrollsSubjectToAssessment.Sum(s => s.FinalPayroll),
                    TotalPreliminaryPayroll = cfse.PayrollsSubjectToAssessment.Sum(s => s.PreliminaryPayroll),
                    HasWatermark = hasWatermark
                };
                pdfFiles.Add(Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}\\Pdf\\CFSE.pdf", CfsePdfMapping.GetMaps(singleFormPdf)).PdfData);
                AddLocationListPdfPage(singleFormPdf.Form, pdfFiles);

                var singleFormBytes = Merger.Merge(pdfFiles, true, true);
                return new FileResponse(() => new MemoryStream(singleFormBytes), "application/pdf", fileName, forceDownload);
            };

            Post["/getPayrolls"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var model = this.Bind<PagingModel>();
                // The search result is returned through content negotiation with the view "index",
                // so the response format depends on the request.
                var successResponse = SearchPayrollsSubjectToAssesment(model, companyId);
                return this.Negotiate.WithView("index").WithModel(successResponse);
            };

            Post["/getCodesCFSE"] = _ =>
            {
                var model = this.Bind<PagingModel>();

                // All codes are returned sorted by code, with Extra holding the total count. The
                // paging model's pageSize and status are only echoed back.
                var codesExempts = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());

                return new SuccessResponse<CodesCFSEModel, long>
                {
                    Exist = true,
                    Collection = this.Map<IList<CodesCFSEModel>>(codesExempts.OrderBy(x => x.Code).ToList()),
                    Extra = codesExempts.Count,
                    PageSize = model.pageSize,
                    Status = model.status
                };
            };

            Post["/saveCodesCFSE"] = _ =>
            {
                var codesCFSEList = this.Bind<List<CodesCFSEModel>>();
                // The saga gets entity copies mapped from the bound models, while the response is
                // built from the bound models themselves.
                Bus.Execute(new CodesCFSESaveSaga
                {
                    CodesCFSEList = this.Map<List<CodesCFSE>>(codesCFSEList),
                });

                // Checked is cleared on the returned models, so the client sees no rows selected
                // after a save.
                codesCFSEList.ForEach(c => { c.Checked = false; });

                return new SuccessResponse<CodesCFSEModel, long>
                {
                    Exist = true,
                    Collection = codesCFSEList.OrderBy(x => x.Code).ToList(),
                    Extra = codesCFSEList.Count,
                };
            };

            Post["/restoreCodesCFSE"] = _ =>
            {
                var model = this.Bind<PagingModel>();
                // The restore saga returns the resulting list, which is sent back in the same
                // shape as getCodesCFSE.
                var codesCFSE = Bus.Execute<List<CodesCFSE>>(new CodesCFSERestoreSaga());
                return new SuccessResponse<CodesCFSEModel, long>
                {
                    Exist = true,
                    Collection = this.Map<IList<CodesCFSEModel>>(codesCFSE.OrderBy(x => x.Code).ToList()),
                    Extra = codesCFSE.Count,
                    PageSize = model.pageSize,
                    Status = model.status
                };
            };

            Get["/payrollReport"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var extension = (string)Request.Query["extension"];
                var application = Bus.Query<Application>(new ApplicationQuery());

                var fiscalYear = $"{application.Year.ToNumericId() - 1}" + " - " + application.Year;

                // The report period for Year "2022" runs from 2021-07-01 to 2022-06-30.
                var report = Bus.Execute<CFSEPayrollReportSagaResult>(new CFSEPayrollReportSaga
                {
                    From = new DateTime(int.Parse(application.Year) - 1, 7, 1),
                    To = new DateTime(int.Parse(application.Year), 6, 30),
                    CompanyId = companyId
                });

                var reportParameters = new ReportParameters
                    {
                        languageId = application.SystemSetup.Preferences.LanguageId,
                        sortby = 1,
                        maskSSN = application.SystemSetup.MaskSSN,
                        fiscalYear = fiscalYear
                    };

                // The extension from the query is passed as given; a missing value is not "xls",
                // so it produces a PDF.
                return GetReportBuilded(reportParameters, report.CfsePayrollReport.ToList(),
                    "CFSEAnnualPayrollReport.rdl", "dspayroll", extension);
            };
        }

        /// <summary>
        /// Runs the annual report saga for the same July-to-June period as the payroll report and
        /// returns its rows ordered by code. Extra holds the saga's NumberOfEmployees, not the row
        /// count.
        /// </summary>
        private SuccessResponse<PayrollSubjectToAssessmentModel, long> SearchPayrollsSubjectToAssesment(PagingModel model, string companyId)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var payrollSubjectToAssessmentSagaResult = Bus.Execute<CFSEAnnualReportSagaResult>(new CFSEAnnualReportSaga()
                {
                    From = new DateTime(int.Parse(application.Year) - 1, 7, 1),
                    To = new DateTime(int.Parse(application.Year), 6, 30),
                    CompanyId = companyId
                });

            var payrolls = payrollSubjectToAssessmentSagaResult.PayrollsSubjectToAssessment.OrderBy(o => o.Code).ToList();
            return new SuccessResponse<PayrollSubjectToAssessmentModel, long>
                    {
                        Exist = true,
                        Collection = this.Map<IList<PayrollSubjectToAssessmentModel>>(payrolls),
                        Extra = payrollSubjectToAssessmentSagaResult.NumberOfEmployees,
                        PageSize = model.pageSize,
                        Status = model.status
                    };
        }

        /// <summary>
        /// Appends location pages only when there are more than 10 locations; 10 or fewer add
        /// nothing. Each pass calls GetLocationsMap with (i, k + 1) and then moves both by 40. With
        /// 50 locations the calls are (1, 41) and then (41, 81), and the loop stops because 50 is
        /// not above 81.
        /// </summary>
        private void AddLocationListPdfPage(Data.Entities.CFSE cfse, List<byte[]> pdfs)
        {
            // add more pdfs if needed
            if (cfse.LocationsActivitiesCarriedOut.Count > 10)
            {
                var i = 1;
                var k = 0;
                do
                {
                    k += 40;
                    pdfs.Add(
                       Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}\\Pdf\\CFSE_Locations.pdf",
                           CfsePdfMapping.GetLocationsMap(cfse, i, k + 1)).PdfData);
                    i += 40;
                }
                while (cfse.LocationsActivitiesCarriedOut.Count > k + 1);
            }
        }

        /// <summary>
        /// Wraps the data in a single ReportSource named after dataMember with the data source id
        /// "dsReport", renders the RDL, and returns it as a file response.
        /// </summary>
        private Response GetReportBuilded(object reportParams, object dataSource, string reportName, string dataMember, string extension = "pdf")
        {
            var dataSources = new List<ReportSource>
                {
                    new ReportSource
                        {
                            DataMember = dataMember,
                            DataSourceId = "dsReport",
                            Name = dataMember,
                            Value = dataSource
                        }
                };
            // Only "xls" selects Excel; every other value, null included, renders a PDF.
            var format = extension == "xls" ? "Excel" : "Pdf";

            var reportBuilder = new ReportBuilder
            {
                ReportDisplayName = "dspayroll",
            };
            var pdfContent = reportBuilder.SetRdlReportToBytes(reportParams, dataSources, reportName, format);

            var file = new MemoryStream(pdfContent);
            // forceDownload is read from the current request, so this helper works only inside a
            // request handler. The Excel branch below always forces a download and ignores this
            // flag.
            var forceDownload = (bool)Request.Query["forceDownload"];
            Response response;

            if (extension == "xls")
            {
                response = new FileResponse(() => file, "application/vnd.ms-excel", "CFSEAnnualPayrollReport.xls", true);
            }
            else
            {
                response = new FileResponse(() => file, "application/pdf", "CFSEAnnualPayrollReport.pdf", forceDownload);
            }

            return response;
        }

        /// <summary>
        /// Compares street, urbanization, city, state and zip in that order after trimming, and
        /// returns true at the first difference. A field counts only when both sides are non-null,
        /// so "Calle 1 " against "Calle 1" is no change, and null against "X" is skipped.
        /// </summary>
        public bool HasPostalAddressChange(Company defaultCompany, CFSECompanyInfoModel companyModel)
        {
            var defaultAddress = defaultCompany.PostalAddress;
            var companyModelAddress = companyModel.PostalAddress;

            if (defaultAddress.Street != null && companyModelAddress.Street != null && defaultAddress.Street.Trim() != companyModelAddress.Street.Trim())
                return true;

            if (defaultAddress.Urbanization != null && companyModelAddress.Urbanization != null && defaultAddress.Urbanization.Trim() != companyModelAddress.Urbanization.Trim())
                return true;

            if (defaultAddress.City != null && companyModelAddress.City != null && defaultAddress.City.Trim() != companyModelAddress.City.Trim())
                return true;

            if (defaultAddress.State != null && companyModelAddress.State != null && defaultAddress.State.Trim() != companyModelAddress.State.Trim())
                return true;
           
            if (defaultAddress.Zip != null && companyModelAddress.Zip != null && defaultAddress.Zip.Trim() != companyModelAddress.Zip.Trim())
                return true;

            return false;
        }

        /// <summary>
        /// Uses the same field checks as the postal address, then also compares country, but only
        /// when the report's address is foreign.
        /// </summary>
        public bool HasPhysicalAddressChange(Company defaultCompany, CFSECompanyInfoModel companyModel)
        {
            var defaultAddress = defaultCompany.PhysicalAddress;
            var companyModelAddress = companyModel.PhysicalAddress;

            if (defaultAddress.Street != null && companyModelAddress.Street != null && defaultAddress.Street.Trim() != companyModelAddress.Street.Trim())
                return true;

            if (defaultAddress.Urbanization != null && companyModelAddress.Urbanization != null && defaultAddress.Urbanization.Trim() != companyModelAddress.Urbanization.Trim())
                return true;

            if (defaultAddress.City != null && companyModelAddress.City != null && defaultAddress.City.Trim() != companyModelAddress.City.Trim())
                return true;

            if (defaultAddress.State != null && companyModelAddress.State != null && defaultAddress.State.Trim() != companyModelAddress.State.Trim())
                return true;

            if (defaultAddress.Zip != null && companyModelAddress.Zip != null && defaultAddress.Zip.Trim() != companyModelAddress.Zip.Trim())
                return true;

            // A null country on either side is treated as empty, so null against "" is no change.
            string countryAux = defaultAddress.Country != null ? defaultAddress.Country : string.Empty;

            if (companyModelAddress.IsForeign && countryAux.Trim() != (companyModelAddress.Country ?? string.Empty).Trim())
                return true;

            return false;
        }

        /// <summary>
        /// A null name on either side returns false at once, without checking the commercial name.
        /// The commercial name is compared only when both legal names match after trimming and
        /// neither commercial name is null.
        /// </summary>
        public bool HasCompanyNameChange(Company defaultCompany, CFSECompanyInfoModel companyModel)
        {
            if (defaultCompany.Name == null || companyModel.CompanyName == null)
                return false;

            if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim())
                return true;

            if (defaultCompany.CommercialName == null || companyModel.CommercialName == null)
                return false;

            if (defaultCompany.CommercialName.Trim() != companyModel.CommercialName.Trim())
                return true;

            return false;
        }
    }
}
