/*
 * Serves one company's annual assessment report over HTTP, with every read and write going through
 * Bus queries, commands and sagas. The endpoints load the form, save it, render it as PDF and
 * report payroll. The report period runs from July 1 of the year before the application year to
 * June 30 of the application year. GET /companyInfo returns the saved form, or one seeded from the
 * company record, and flags where its company data differs from that record. POST / stores the
 * form and fills in a zero amount from its payroll rows. The remaining routes manage the code
 * table, render blank or filled PDF templates (16 payroll rows per page), and build an RDL payroll
 * report as PDF or Excel.
 */
using CsvHelper;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using BrataLorServer.Models;
using FileHelpers;
using RalmeVia.Config;
using RalmeVia.Data.Query;
using RalmeVia.Data.Sessions;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Licensing.Models;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Extensions.CustomParser;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using simplyCQRS.QueryStrategies;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class CFSEModule : NancyModule
    {
        /// <summary>
        /// Builds the grid response for payroll rows in the report period, sorted by Code. Extra
        /// carries the saga's employee count, not the row count. PageSize and Status are copied
        /// from the request, and the whole sorted list is returned.
        /// </summary>
        private SuccessResponse<PayrollSubjectToAssessmentModel, long> SearchPayrollsSubjectToAssesment(PagingModel model, string companyId)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            // Example: application Year "2024" gives From 2023-07-01 and To 2024-06-30. int.Parse
            // throws if Year is not numeric.
            var payrollsSubjectToAssesment = Bus.Execute<CFSEAnnualReportSagaResult>(new CFSEAnnualReportSaga
            {
                From = new DateTime(int.Parse(application.Year) - 1, 7, 1),
                To = new DateTime(int.Parse(application.Year), 6, 30),
                CompanyId = companyId
            });

            List<Data.Entities.PayrollSubjectToAssessment> listOrdered = payrollsSubjectToAssesment.PayrollsSubjectToAssessment.OrderBy(o => o.Code).ToList();
            return new SuccessResponse<PayrollSubjectToAssessmentModel, long>
            {
                Exist = true,
                Collection = this.Map<IList<PayrollSubjectToAssessmentModel>>(listOrdered),
                Extra = payrollsSubjectToAssesment.NumberOfEmployees,
                PageSize = model.pageSize,
                Status = model.status
            };
        }

        /// <summary>
        /// Registers every route relative to the base path held in RoutesConfig.Instance.ApiCfse.
        /// </summary>
        public CFSEModule() : base(RoutesConfig.Instance.ApiCfse)
        {
            // Returns the license status for the current module's configured name, converted to
            // its string form.
            this.Get["/license"] = _ =>
            {
                var moduleName = ModuleConfig.GetModuleConfigCurrent().Name;
                var licenseStatus = Bus.Execute<LicenseStatus>(new LicenseStatusSaga()
                {
                    Application = moduleName
                }).ToString();

                return Response.AsJson(new
                {
                    status = licenseStatus
                }, HttpStatusCode.OK);
            };

            this.Get["/companyInfo"] = _ =>
            {
                string companyId = Request.Query["companyId"];

                // The company lookup runs before companyId is checked, so it is also issued when
                // the parameter is missing.
                var defaultCompany = Bus.Query<Data.Entities.Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                // Returns 400 when the companyId parameter is missing or no company matches it.
                if (companyId == null || defaultCompany == null)
                {
                    return HttpStatusCode.BadRequest;
                }

                var application = Bus.Query<Application>(new ApplicationQuery());
                var form = Bus.Query<Data.Entities.CFSE>(new CFSEAnnualReportByCompanyIdQuery { CompanyId = companyId });
                // With no saved report, starts a blank form whose company section is mapped from
                // the stored company record.
                if (form == null)
                {
                    form = new Data.Entities.CFSE();
                    form.CompanyInformation = this.Map<Data.Entities.CFSECompanyInfo>(defaultCompany);
                }

                var model = this.Map<CFSEModel>(form);

                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // Active preparers are attached to the company section of the response.
                model.CompanyInformation.Preparers = this.Map<List<PreparerEditModel>>(preparers);

                // Each flag compares the stored company record with the form's company section.
                // HasDifferentCompanyInformation is true if any of the three flags is set.
                model.CompanyInformation.PhysicalAddressChange = HasPhysicalAddressChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.PostalAddressChange = HasPostalAddressChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, model.CompanyInformation);

                model.CompanyInformation.HasDifferentCompanyInformation = model.CompanyInformation.PhysicalAddressChange
                                                                       || model.CompanyInformation.PostalAddressChange
                                                                       || model.CompanyInformation.CompanyNameChange;

                // A saved due date is used when present; otherwise July 20 of the application
                // year, e.g. "07/20/2024". The mailing date uses dashes ("MM-dd-yyyy") and is
                // empty when unset. In a .NET custom format string, "/" becomes the current
                // culture's date separator.
                model.CompanyInformation.DueDate = form.CompanyInformation.DueDate != null
                    ? form.CompanyInformation.DueDate.Value.ToString("MM/dd/yyyy")
                    : new DateTime(int.Parse(application.Year), 7, 20).ToString("MM/dd/yyyy");

                model.CompanyInformation.MailingDate = form.CompanyInformation.MailingDate != null
                    ? form.CompanyInformation.MailingDate.Value.ToString("MM-dd-yyyy")
                    : string.Empty;

                // Defaults are applied only to a form that has not been saved yet (no Id). Saved
                // forms keep their own print flag, preparer, year and fiscal-year label.
                if (model.Id == null)
                {
                    // Falls back to false when the application has no SystemSetup.
                    model.CompanyInformation.PrintDateOnForms = application.SystemSetup != null
                                                              ? application.SystemSetup.PrintDateOnForms
                                                              : false;

                    // Uses the first preparer marked as default. If there is none, PreparerId and
                    // AgentOrFirm stay as mapped from the form.
                    var defaultPreparer = preparers.FirstOrDefault(x => x.IsDefaultPreparer);
                    if (defaultPreparer != null)
                    {
                        model.CompanyInformation.PreparerId = defaultPreparer.Id;
                        model.AgentOrFirm = this.Map<AgentOrFirmModel>(defaultPreparer);
                    }

                    model.Year = int.Parse(application.Year);
                    // The label joins application.Year.ToNumericId() - 1, " - " and Year; if
                    // ToNumericId yields 2024 for "2024", the label is "2023 - 2024".
                    model.FiscalYear = string.Format("{0}{1}{2}", application.Year.ToNumericId() - 1, " - ", application.Year);
                }

                return Response.AsJson(model, HttpStatusCode.OK);
            };

            this.Get["/pdf"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                var moduleConfig = ModuleConfig.GetModuleConfigCurrent();
                bool hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = moduleConfig.Name });

                // When watermarks must be shown, the template is filled using only the watermark
                // mapping. Otherwise the template file's bytes are returned unchanged. Both cases
                // use the download name CFSE_blank.pdf.
                if (hasWatermark)
                {
                    var blackPdfEntity = new WatermarkEmptyPdf()
                    {
                        HasWatermark = true
                    };
                    // Templates are located in a Pdf folder next to the module assembly, with the
                    // path joined using a backslash.
                    var pdfOutputBlackForm = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\CFSE.pdf", WatermarkEmptyPdfMapping.GetMaps(blackPdfEntity));

                    var stream = new MemoryStream(pdfOutputBlackForm.PdfData);

                    return new FileResponse(() => stream, "application/pdf", "CFSE_blank.pdf", forceDownload);
                }

                return new FileResponse(() => new MemoryStream(System.IO.File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\CFSE.pdf")), "application/pdf", "CFSE_blank.pdf", forceDownload);
            };

            this.Post["/"] = _ =>
            {
                var form = this.Bind<CFSEModel>();

                // The bound model is mapped to a new CFSEModel before being converted to the
                // entity that gets saved.
                form = this.Map<CFSEModel>(form);
                var cfse = this.Map<Data.Entities.CFSE>(form);

                // The amount is computed only when payroll rows exist and the posted amount is
                // zero. A nonzero posted amount is saved as sent.
                if (cfse.PayrollsSubjectToAssessment != null && cfse.AmountToBePaid == 0)
                {
                    foreach (var payrollSubjectToAssesment in cfse.PayrollsSubjectToAssessment)
                    {
                        // The seven listed codes are charged per employee. For example, 3
                        // employees at rate 5 add 15. Every other code is charged on FinalPayroll,
                        // with Rate read as a percentage.
                        if (payrollSubjectToAssesment.Code == "8811" ||
                            payrollSubjectToAssesment.Code == "8812" ||
                            payrollSubjectToAssesment.Code == "8813" ||
                            payrollSubjectToAssesment.Code == "8814" ||
                            payrollSubjectToAssesment.Code == "8815" ||
                            payrollSubjectToAssesment.Code == "8816" ||
                            payrollSubjectToAssesment.Code == "8817")
                        {
                            cfse.AmountToBePaid += (payrollSubjectToAssesment.NumberOfEmployees * payrollSubjectToAssesment.Rate);
                        }
                        else
                        {
                            cfse.AmountToBePaid += (payrollSubjectToAssesment.FinalPayroll * (payrollSubjectToAssesment.Rate / 100));
                        }
                    }
                }

                // Persists the entity through the save command, then responds with 203 and the
                // entity mapped back to the model, including any computed amount.
                Bus.Send(new CFSESaveCommand { CFSE = cfse });


                return Response.AsJson(this.Map<CFSEModel>(cfse), HttpStatusCode.NonAuthoritativeInformation);
            };

            this.Get["/pdfForm"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];
                string companyId = Request.Query["companyId"];

                var form = Bus.Query<Data.Entities.CFSE>(new CFSEAnnualReportByCompanyIdQuery { CompanyId = companyId }).Copy();

                // Returns 400 with the NoData message in the configured language when the company
                // has no saved report.
                if (form == null)
                {
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));
                }

                // The download name is built from the EIN and the year, e.g. CFSE_<EIN>_2024.pdf.
                string fileName = $"CFSE_{form.CompanyInformation.EIN}_{form.Year}.pdf";

                var moduleConfig = ModuleConfig.GetModuleConfigCurrent();
                bool hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = moduleConfig.Name });

                // Up to 16 rows fit on the single-page path; more rows are split into 16-row pages
                // that are merged. Exactly 16 rows still takes the single-page path.
                if (form.PayrollsSubjectToAssessment.Count > 16)
                {
                    List<byte[]> pdfBytesList = new List<byte[]>();
                    // Ceiling of Count / 16. Example: 35 rows gives 35 / 16 = 2, and the remainder
                    // 3 adds one page, so 3 pages.
                    int numberOfNormalPages = form.PayrollsSubjectToAssessment.Count / 16 + (form.PayrollsSubjectToAssessment.Count % 16 == 0 ? 0 : 1);

                    // ToList gives a separate list holding every row.
                    // Form.PayrollsSubjectToAssessment is replaced with one page's slice on each
                    // pass, so slicing and totals must read from this list.
                    List<Data.Entities.PayrollSubjectToAssessment> payrollsSubjectToAssessment = form.PayrollsSubjectToAssessment.Copy().ToList();

                    for (int pageIndex = 0; pageIndex < numberOfNormalPages; pageIndex++)
                    {
                        var take16 = payrollsSubjectToAssessment.Skip(pageIndex * 16).Take(16).Copy();
                        // Only the last page uses the CFSE.pdf template, and its totals are summed
                        // over all rows. With 35 rows, pages 1 and 2 hold rows 1–32 and page 3
                        // holds rows 33–35 plus the totals.
                        if (pageIndex == numberOfNormalPages - 1)
                        {
                            var pdfEntity = new CFSEPdf()
                            {
                                Form = form,
                                TotalNumberOfEmployees = form.NumberOfEmployees,
                                TotalFinalPayroll = payrollsSubjectToAssessment.Sum(s => s.FinalPayroll),
                                TotalPreliminaryPayroll = payrollsSubjectToAssessment.Sum(s => s.PreliminaryPayroll),
                                HasWatermark = hasWatermark
                            };
                            // pdfEntity.Form is the same form object, so this assignment changes
                            // the form itself. Later pages are unaffected because they slice the
                            // separate list.
                            pdfEntity.Form.PayrollsSubjectToAssessment = take16.ToList();

                            var pdfOutput = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\CFSE.pdf", CfsePdfMapping.GetMaps(pdfEntity));
                            pdfBytesList.Add(pdfOutput.PdfData);
                        }
                        else
                        {
                            // Pages before the last use the CFSE_1pg.pdf template with payroll
                            // totals set to zero. The employee total is filled on every page.
                            var pdfEntity = new CFSEPdf()
                            {
                                Form = form,
                                TotalNumberOfEmployees = form.NumberOfEmployees,
                                TotalFinalPayroll = 0,
                                TotalPreliminaryPayroll = 0,
                                HasWatermark = hasWatermark
                            };
                            pdfEntity.Form.PayrollsSubjectToAssessment = take16.ToList();

                            var pdfOutput = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\CFSE_1pg.pdf", CfsePdfMapping.GetMaps(pdfEntity));
                            pdfBytesList.Add(pdfOutput.PdfData);
                        }
                    }

                    // Page outputs are added to pdfBytesList in page order and merged into one
                    // file.
                    var byteArrayAllPdfs = Merger.Merge(pdfBytesList);

                    return new FileResponse(() => new MemoryStream(byteArrayAllPdfs), "application/pdf", fileName, forceDownload);
                }

                // Single-page case: the whole row list goes on CFSE.pdf with totals summed over
                // all rows.
                var cfsePdf = new CFSEPdf()
                {
                    Form = form,
                    TotalNumberOfEmployees = form.NumberOfEmployees,
                    TotalFinalPayroll = form.PayrollsSubjectToAssessment.Sum(s => s.FinalPayroll),
                    TotalPreliminaryPayroll = form.PayrollsSubjectToAssessment.Sum(s => s.PreliminaryPayroll),
                    HasWatermark = hasWatermark
                };

                var pdfOutput1 = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\CFSE.pdf", CfsePdfMapping.GetMaps(cfsePdf));

                var stream = new MemoryStream(pdfOutput1.PdfData);

                return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
            };

            this.Post["/getPayrolls"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var paging = this.Bind<PagingModel>();

                var payrollsSubjectToAssessment = SearchPayrollsSubjectToAssesment(paging, companyId);

                // Negotiate lets the client's Accept header choose between the "index" view and
                // the serialized model.
                return Negotiate
                    .WithView("index")
                    .WithModel(payrollsSubjectToAssessment);
            };

            this.Post["/getCodesCFSE"] = _ =>
            {
                var paging = this.Bind<PagingModel>();
                var codesCFSE = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());
                // Returns every code sorted by Code, with Extra holding the total count and the
                // request's paging values copied back.
                return new SuccessResponse<CodesCFSEModel, long>
                {
                    Exist = true,
                    Collection = this.Map<IList<CodesCFSEModel>>(codesCFSE.OrderBy(x => x.Code).ToList()),
                    Extra = codesCFSE.Count,
                    PageSize = paging.pageSize,
                    Status = paging.status
                };
            };

            this.Post["/saveCodesCFSE"] = _ =>
            {
                // The posted list is mapped to entities and saved through the saga. The same bound
                // models are then returned sorted, with Checked cleared and without paging values.
                var result = this.Bind<List<CodesCFSEModel>>();
                Bus.Execute(new CodesCFSESaveSaga
                {
                    CodesCFSEList = this.Map<List<CodesCFSE>>(result)
                });
                result.ForEach(c => c.Checked = false);
                return new SuccessResponse<CodesCFSEModel, long>
                {
                    Exist = true,
                    Collection = result.OrderBy(x => x.Code).ToList(),
                    Extra = result.Count
                };
            };

            this.Post["/restoreCodesCFSE"] = _ =>
            {
                var paging = this.Bind<PagingModel>();
                // The restore saga returns the resulting code list, which is sent back sorted
                // together with the request's paging values.
                var result = Bus.Execute<List<CodesCFSE>>(new CodesCFSERestoreSaga());
                return new SuccessResponse<CodesCFSEModel, long>
                {
                    Exist = true,
                    Collection = this.Map<IList<CodesCFSEModel>>(result.OrderBy(x => x.Code).ToList()),
                    Extra = result.Count,
                    PageSize = paging.pageSize,
                    Status = paging.status
                };
            };

            this.Get["/payrollReport"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                // The extension value is passed through as is. Only "xls" selects Excel; any other
                // value, including a missing one, produces a PDF.
                string extension = Request.Query["extension"];

                var application = Bus.Query<Application>(new ApplicationQuery());
                var result = Bus.Execute<CFSEPayrollReportSagaResult>(new CFSEPayrollReportSaga
                {
                    From = new DateTime(int.Parse(application.Year) - 1, 7, 1),
                    To = new DateTime(int.Parse(application.Year), 6, 30),
                    CompanyId = companyId
                });

                // The report uses the configured language and SSN masking setting, with sort
                // option 1.
                var reportParams = new ReportParameters
                {
                    languageId = application.SystemSetup.Preferences.LanguageId,
                    sortby = 1,
                    maskSSN = application.SystemSetup.MaskSSN
                };

                return GetReportBuilded(reportParams, result.CfsePayrollReport.ToList(), "CFSEAnnualPayrollReport.rdl", "dspayroll", extension);
            };
        }

        /// <summary>
        /// Builds an RDL report from one data source whose id is "dsReport" and whose name and
        /// member are both dataMember. The bytes come back in Excel or PDF format. Because callers
        /// pass extension explicitly, a null value overrides the "pdf" default and falls through to
        /// the PDF branch.
        /// </summary>
        private Response GetReportBuilded(object reportParams, object dataSource, string reportName, string dataMember, string extension = "pdf")
        {
            var reportSources = new List<ReportSource>
                {
                    new ReportSource
                    {
                        DataMember   = dataMember,
                        DataSourceId = "dsReport",
                        Name = dataMember,
                        Value        = dataSource
                    }
                };

            var reportBuilder = new ReportBuilder
            {
                ReportDisplayName = "dspayroll"
            };

            var reportFormat = extension == "xls" ? "Excel" : "Pdf";

            var bytes = reportBuilder.SetRdlReportToBytes(reportParams, reportSources, reportName, reportFormat);

            var stream = new MemoryStream(bytes);

            bool forceDownload = Request.Query["forceDownload"];

            // Excel output is always sent as a forced download. PDF output follows the
            // forceDownload query parameter.
            if (extension == "xls")
            {
                return new FileResponse(() => stream, "application/vnd.ms-excel", "CFSEAnnualPayrollReport.xls", true);
            }

            return new FileResponse(() => stream, "application/pdf", "CFSEAnnualPayrollReport.pdf", forceDownload);
        }

        /// <summary>
        /// Compares Street, Urbanization, City, State and Zip after trimming, case-sensitively, and
        /// returns true at the first difference. A field is skipped when either side is null.
        /// Example: " Main St" equals "Main St", but "main st" does not. Neither address object may
        /// be null.
        /// </summary>
        public bool HasPostalAddressChange(Data.Entities.Company defaultCompany, CFSECompanyInfoModel companyModel)
        {
            Address companyAddress = defaultCompany.PostalAddress;
            AddressModel payerAddress = companyModel.PostalAddress;

            if (companyAddress.Street != null && payerAddress.Street != null && companyAddress.Street.Trim() != payerAddress.Street.Trim())
            {
                return true;
            }
            if (companyAddress.Urbanization != null && payerAddress.Urbanization != null && companyAddress.Urbanization.Trim() != payerAddress.Urbanization.Trim())
            {
                return true;
            }
            if (companyAddress.City != null && payerAddress.City != null && companyAddress.City.Trim() != payerAddress.City.Trim())
            {
                return true;
            }
            if (companyAddress.State != null && payerAddress.State != null && companyAddress.State.Trim() != payerAddress.State.Trim())
            {
                return true;
            }
            if (companyAddress.Zip != null && payerAddress.Zip != null && companyAddress.Zip.Trim() != payerAddress.Zip.Trim())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same field-by-field rule as the postal check, applied to the physical
        /// addresses.
        /// </summary>
        public bool HasPhysicalAddressChange(Data.Entities.Company defaultCompany, CFSECompanyInfoModel companyModel)
        {
            Address companyAddress = defaultCompany.PhysicalAddress;
            AddressModel payerAddress = companyModel.PhysicalAddress;

            if (companyAddress.Street != null && payerAddress.Street != null && companyAddress.Street.Trim() != payerAddress.Street.Trim())
            {
                return true;
            }
            if (companyAddress.Urbanization != null && payerAddress.Urbanization != null && companyAddress.Urbanization.Trim() != payerAddress.Urbanization.Trim())
            {
                return true;
            }
            if (companyAddress.City != null && payerAddress.City != null && companyAddress.City.Trim() != payerAddress.City.Trim())
            {
                return true;
            }
            if (companyAddress.State != null && payerAddress.State != null && companyAddress.State.Trim() != payerAddress.State.Trim())
            {
                return true;
            }
            if (companyAddress.Zip != null && payerAddress.Zip != null && companyAddress.Zip.Trim() != payerAddress.Zip.Trim())
            {
                return true;
            }

            // Country is checked only for foreign addresses. A null stored country compares as
            // empty, and so does a null country on the report's address.
            string countryValue = companyAddress.Country ?? string.Empty;
            if (payerAddress.IsForeign && countryValue.Trim() != (payerAddress.Country ?? string.Empty).Trim())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false, without checking the commercial name, when either legal name is null. The
        /// commercial name is compared only after the trimmed legal names match. Example: equal
        /// names with commercial names "ABC" and "ABC Inc" return true.
        /// </summary>
        public bool HasCompanyNameChange(Data.Entities.Company defaultCompany, CFSECompanyInfoModel companyModel)
        {
            if (defaultCompany.Name == null || companyModel.CompanyName == null) return false;
            if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim()) return true;
            if (defaultCompany.CommercialName == null || companyModel.CommercialName == null) return false;
            if (defaultCompany.CommercialName.Trim() != companyModel.CommercialName.Trim()) return true;

            return false;
        }
    }
}
