/*
 * Serves the HTTP API for the yearly IRS 940 form of a company, as a Nancy module whose routes are
 * all registered in the constructor. Reads and writes go through the message bus: queries load
 * forms, payrolls, companies and preparers; sagas run listing, amending, e-filing and licence
 * checks; save commands persist the form. A form is built by mapping the bound model to the entity
 * and, when needed, recalculating it from the year's payrolls through Get940NewCalculation.
 * CalculateIRS940 then fills in the totals. PDF routes fill the bundled templates next to the
 * module's assembly and merge the main form, Schedule A and the worksheet according to the form's
 * answers. Each PDF that is built asks the bus whether watermarks apply.
 */
using System.Collections.Generic;
using System.Linq;
using CsvHelper;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Utils.Helpers;
using System;
using System.IO;
using RalmeVia.Utils.CustomResponses;
using simplyCQRS;
using NLog;
using Company = RalmeVia.Module.PRPay22.Data.Entities.Company;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class IRS940Module : NancyModule
    {
        public IRS940Module() : base(RoutesConfig.Instance.ApiIRS940)
        {
            Get["/license"] = _ =>
            {
                // Asks the licensing saga for the current module's status and returns the enum
                // name as a string under "data".
                var status = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                return Response.AsJson(new { data = status.ToString() }, HttpStatusCode.OK);
            };

            Get["/info"] = _ =>
            {
                // The application record supplies the working year as a string, so it is parsed
                // here; a non-numeric year throws before any form is loaded.
                var app = Bus.Query<Application>(new ApplicationQuery());
                var IRS940XListSaga = new IRS940XListSaga
                {
                    CompanyId = Request.Query["companyId"],
                    Year = int.Parse(app.Year),
                };
                // The list saga returns the company's form for the year together with its history
                // and the company record. All three are used below.
                var res = Bus.Execute<IRS940XListSagaResult>(IRS940XListSaga);
                var model = this.Map<IRS940Model>(res.IRS940);
                model.History = res.History;
                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
                model.Year = int.Parse(app.Year);
                // Both change flags compare the company record with the name and address held on
                // the form. The combined flag is then derived from them, so it is true when either
                // one is true.
                model.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(res.Company, model.CompanyInformation);
                model.CompanyInformation.AddressChange = this.HasAddressChange(res.Company, model.CompanyInformation);
                model.CompanyInformation.HasDifferentCompanyInformation = model.CompanyInformation.CompanyNameChange || model.CompanyInformation.AddressChange;
                model.CompanyInformation.Preparers = preparers;
                // The EIN always comes from the company record, whatever value the stored form
                // held.
                model.CompanyInformation.EIN = res.Company.EIN;
                return Response.AsJson(model, HttpStatusCode.OK);


            };

            // Works like /info but maps the form named by the "id" query value. The list saga is
            // still run, but only for its History and Company.
            Get["/infoWithId"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var app = Bus.Query<Application>(new ApplicationQuery());
                var IRS940XListSaga = new IRS940XListSaga
                {
                    CompanyId = companyId,
                    Year = int.Parse(app.Year),
                };
                var res = Bus.Execute<IRS940XListSagaResult>(IRS940XListSaga);
                var query = new IRS940Query
                {
                    IRS940Id = Request.Query["id"],
                    CompanyId = companyId,
                    Year = int.Parse(app.Year),
                };
                var result = Bus.Query<IRS940>(query);
                var model = this.Map<IRS940Model>(result);
                model.History = res.History;
                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
                model.Year = int.Parse(app.Year);
                model.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(res.Company, model.CompanyInformation);
                model.CompanyInformation.AddressChange = this.HasAddressChange(res.Company, model.CompanyInformation);
                model.CompanyInformation.HasDifferentCompanyInformation = model.CompanyInformation.CompanyNameChange || model.CompanyInformation.AddressChange;
                model.CompanyInformation.Preparers = preparers;
                model.CompanyInformation.EIN = res.Company.EIN;
                return Response.AsJson(model, HttpStatusCode.OK);


            };

            Get["/pdf"] = _ =>
            {
                // A languageid of "1" selects the English template; any other value, including a
                // missing one, selects the other language.
                string path = Request.Query["languageid"] == "1" ? "940en.pdf" : "940pr.pdf";
                string downloadedName = Request.Query["languageid"] == "1" ? "IRS940EN_blank.pdf" : "IRS940PR_blank.pdf";
                bool forceDownload = Request.Query["forceDownload"];

                // With watermarks on, the blank template is filled with a watermark-only mapping,
                // so the user gets a stamped blank form. The download name in this branch is built
                // from the template path.
                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    var irs940 = new WatermarkEmptyPdf
                    {
                        HasWatermark = true
                    };
                    var output = Generator.Generate(string.Format("{0}\\Pdf\\{1}", Path.GetDirectoryName(this.GetType().Assembly.Location), path), WatermarkEmptyPdfMapping.GetMaps(irs940), true, false).PdfData;
                    var stream = new MemoryStream(output);
                    // The stream is created before the response and handed over through the
                    // lambda, so the PDF is produced once per request.
                    return new FileResponse(() => stream, "application/pdf", string.Format("\\Pdf\\{0}", path), forceDownload);
                }

                // Without watermarks the template file is read straight from disk when the
                // response body is requested. It is sent under the blank download name.
                return new FileResponse(
                  () =>
                  {
                      return new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName
                          (this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", path)));
                  }, "application/pdf", downloadedName, forceDownload);


            };

            // Same flow as /pdf, for the Schedule A template.
            Get["/pdfScheduleA"] = _ =>
            {
                string path = Request.Query["languageid"] == "1" ? "940Aen.pdf" : "940Apr.pdf";
                string downloadedName = Request.Query["languageid"] == "1" ? "IRS940A_EN_blank.pdf" : "IRS940A_PR_blank.pdf";
                bool forceDownload = Request.Query["forceDownload"];

                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    var irs940 = new WatermarkEmptyPdf
                    {
                        HasWatermark = true
                    };

                    var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", path), WatermarkEmptyPdfMapping.GetMaps(irs940), true, false).PdfData;
                    var stream = new MemoryStream(output);
                    return new FileResponse(() => stream, "application/pdf", string.Format("\\Pdf\\{0}", path), forceDownload);

                }

                return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", path))), "application/pdf", downloadedName, forceDownload);


            };

            // Same flow as /pdf, for the single worksheet template, which has no language variant.
            Get["/pdfEmptyWorksheet"] = _ =>
            {
                string path = "940_Worksheet.pdf";

                bool forceDownload = Request.Query["forceDownload"];

                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    var irs940 = new WatermarkEmptyPdf
                    {
                        HasWatermark = true
                    };



                    var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", path), WatermarkEmptyPdfMapping.GetMaps(irs940), true, false).PdfData;
                    var stream = new MemoryStream(output);
                    return new FileResponse(() => stream, "application/pdf", string.Format("\\Pdf\\{0}", path), forceDownload);
                }

                return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", path))), "application/pdf", "940_Worksheet_blank.pdf", forceDownload);


            };

            // Recalculates a form that is being edited and returns it with fresh totals.
            Post["/form"] = _ =>
            {
                var theModel = this.Bind<IRS940Model>();
                // History is copied first because theModel is replaced below by a model mapped
                // from the entity. The copy is put back before the response is built.
                var history = theModel.History.Copy();
                // Submitted forms are not recalculated from payroll, but their totals are still
                // recomputed from the bound values.
                if (!theModel.Submitted)
                {
                    var irs940 = this.Map<IRS940>(theModel);
                    // The company comes from the query string while the year and the recalculate
                    // flag come from the body.
                    var irs = Get940NewCalculation(irs940, (string)Request.Query["companyId"], theModel.Year, theModel.Recalculate);
                    theModel = this.Map<IRS940Model>(irs);
                }
                var calculations = new CalculateIRS940();
                theModel.Form = calculations.CalculateTotals(theModel);
                theModel.History = history;
                return Response.AsJson(theModel, HttpStatusCode.OK);
            };

            Post["/"] = _ =>
            {
                // Saves a form. A new form is first calculated from payroll, and a submitted form
                // is not written again.
                var theModel = this.Bind<IRS940Model>();
                var irs940 = this.Map<IRS940>(theModel);
                // The company named in the body is loaded only for the name and address change
                // flags at the end.
                var defaultCompany = Bus.Query<Company>(new CompanyQuery() { CompanyId = theModel.CompanyId });
                // An Id that is null, empty or "0" marks a new form. It is always recalculated
                // (recalculate is true) and given totals before it is saved.
                if (String.IsNullOrEmpty(irs940.Id) || irs940.Id == "0")
                {
                    // Takes the Id of the first active preparer marked as default, or null when
                    // there is none.
                    var preparerId = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).Where(x => x.IsDefaultPreparer).Select(m => m.Id).FirstOrDefault();
                    irs940 = Get940NewCalculation(irs940, (string)Request.Query["companyId"], theModel.Year, true);
                    // The default preparer is used only when the calculated form has no preparer
                    // yet.
                    irs940.CompanyInformation.PreparerId = irs940.CompanyInformation.PreparerId ?? preparerId;
                    theModel = this.Map<IRS940Model>(irs940);
                    var calculations = new CalculateIRS940();
                    theModel.Form = calculations.CalculateTotals(theModel);
                    // Totals are computed on the model and copied back into the entity, so the
                    // saved form carries them. For an existing form the entity is saved exactly as
                    // bound.
                    irs940.Form = this.Map<IRS940Form>(theModel.Form);

                }

                if (!irs940.Submitted)
                {
                    Bus.Send(new IRS940SaveCommand { IRS940 = irs940 });
                }
                // When Amends holds a value containing "940s" in any letter case, the form it
                // names gets this form's Id as AmendedBy. This runs even if the form itself was
                // not saved.
                if (irs940.Amends != null && irs940.Amends.ToLower().Contains("940s"))
                {
                    UpdateAmendedBy(irs940.Amends, irs940.Id);
                }


                // The Id is copied back so that a newly created form returns the Id it was given.
                theModel.Id = irs940.Id;
                theModel.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(defaultCompany, theModel.CompanyInformation);
                theModel.CompanyInformation.AddressChange = this.HasAddressChange(defaultCompany, theModel.CompanyInformation);
                theModel.CompanyInformation.HasDifferentCompanyInformation = theModel.CompanyInformation.CompanyNameChange || theModel.CompanyInformation.AddressChange;
                return Response.AsJson(theModel, HttpStatusCode.OK);


            };

            // Builds the completed form as a PDF, with Schedule A and the worksheet added as
            // GetPdf decides.
            Get["/pdfForm"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];
                // languageid is parsed to an int only for the no-data message, so it must be
                // numeric when the form is missing.
                string languageid = Request.Query["languageid"];
                var queryIRS940 = new IRS940Query
                {
                    IRS940Id = Request.Query["id"]
                };
                var irs940 = Bus.Query<IRS940>(queryIRS940);
                if (irs940 == null)
                {
                    return Response.BadRequestAsJson(MessageHelper.NoData(int.Parse(languageid)));
                }


                // Refuses to print when the tax after adjustments exceeds 500 and a liability
                // total exists that differs from it. For example, a tax of 620 against a liability
                // total of 600 returns 400. At 500 or below, or with no liability record, the
                // check is skipped.
                if (irs940.Form.TotalTaxAfterAdjustments > 500 && irs940.Form.TaxLiability != null &&
                    irs940.Form.TaxLiability.Total != irs940.Form.TotalTaxAfterAdjustments)
                {
                    return Response.BadRequestAsJson("Line 12 must match with Line 17. Please make any necessary adjustment on your FUTA tax liability quarter.");
                }


                var documentName = languageid == "1" ? "940EN" : "940PR";
                // For example, EIN 12-3456789, year 2022 and languageid "1" give
                // "940EN_12-3456789_2022.pdf".
                var filename = $"{documentName}_{irs940.CompanyInformation.EIN}_{irs940.Year}.pdf";


                // The main form and Schedule A templates follow the same language rule as the
                // blank PDFs.
                var pdfPath = languageid == "1" ? "\\Pdf\\940en.pdf" : "\\Pdf\\940pr.pdf";
                var schAPath = languageid == "1" ? "\\Pdf\\940Aen.pdf" : "\\Pdf\\940Apr.pdf";

                var stream = GetPdf(irs940, pdfPath, languageid == "1", schAPath);
                return new FileResponse(() => stream, "application/pdf", filename, forceDownload);


            };

            // Builds only the worksheet PDF for a stored form.
            Get["/pdfWorksheet"] = _ =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                // The form is looked up with the "companyId" query value passed as IRS940Id.
                var queryIRS940 = new IRS940Query
                {
                    IRS940Id = Request.Query["companyId"],
                };
                var irs940 = Bus.Query<IRS940>(queryIRS940);

                // Same liability check as /pdfForm, so the worksheet is refused in the same cases.
                if (irs940.Form.TotalTaxAfterAdjustments > 500 && irs940.Form.TaxLiability != null &&
                    irs940.Form.TaxLiability.Total != irs940.Form.TotalTaxAfterAdjustments)
                {
                    return Response.BadRequestAsJson("Line 12 must match with Line 17. Please make any necessary adjustment on your FUTA tax liability quarter.");
                }



                var filename = $"940_Worksheet_{irs940.CompanyInformation.EIN}_{irs940.Year}.pdf";


               
                // More than five additional-credit items do not fit one worksheet page, so
                // GetMultipleWorksheet produces one filled page per group of five.
                if (irs940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some && !irs940.Form.Worksheet.HasAdditionalCredit && irs940.Form.Worksheet != null && irs940.Form.Worksheet.AdditionalCredit != null &&
                    irs940.Form.Worksheet.AdditionalCredit.Items.Count > 5)
                {

                    var streamMulti = GetMultipleWorksheet(irs940);

                    return new FileResponse(() => streamMulti, "application/pdf", filename, forceDownload);
                }


                var pdfPath = "\\Pdf\\940_Worksheet.pdf";
                var stream = GetWorksheetPdf(irs940, pdfPath);
                return new FileResponse(() => stream, "application/pdf", filename, forceDownload);


            };


            // Computes totals for the posted model without loading or saving anything. The result
            // is sent with status 203 rather than 200.
            Post["/calculateTotals"] = _ =>
            {
                var theModel = this.Bind<IRS940Model>();
                var calculations = new CalculateIRS940();
                var result = calculations.CalculateTotals(theModel);
                return Response.AsJson(result, HttpStatusCode.NonAuthoritativeInformation);
            };

            Post["/efileSubmit"] = _ =>
            {
                // E-filing is refused with 400 when the licence is Demo or LimitedDemo. Every
                // other status goes on to the e-file saga.
                var licenseStatus = Bus.Execute<LicenseStatus>(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                if (licenseStatus == LicenseStatus.Demo || licenseStatus == LicenseStatus.LimitedDemo)
                {
                    return Response.BadRequestAsJson("E-file is disable in DEMO mode");
                }

                var theModel = this.Bind<IRS940eFileModel>();
                // The saga gets the bound e-file model and the current module config. Its Error
                // flag decides between returning 400 with its message and returning 200 with no
                // body.
                var result = Bus.Execute<EFileSubmitModel>(new IRS940PReFileSaga { Model = theModel, Config = ModuleConfig.GetModuleConfigCurrent() });
                if (result.Error)
                {
                    return Response.BadRequestAsJson(result.ErrorMessage);
                }
                else
                {
                    return HttpStatusCode.OK;
                }
            };

            Post["/manualSubmit"] = _ =>
            {
                var queryIRS940 = new IRS940Query
                {
                    IRS940Id = Request.Query["id"],
                };
                var irs940 = Bus.Query<IRS940>(queryIRS940);

                // A missing or unparseable "submit" value counts as false.
                if (!bool.TryParse(Request.Query["submit"], out bool submit))
                {
                    submit = false;
                }

                // The e-file status is reset to NotSubmitted whether the form is being marked or
                // unmarked as manually submitted.
                irs940.EFileStatus = EfileStatusType.NotSubmitted;
                irs940.ManuallySubmitted = submit;

                Bus.Send(new IRS940SaveCommand { IRS940 = irs940 });


                // Submitted is reported as it was loaded, because this route does not change it.
                return Response.AsJson(new { submitted = irs940.Submitted, status = irs940.EFileStatus.ToString(), manuallySubmitted = irs940.ManuallySubmitted }, HttpStatusCode.OK);
            };

            Post["/amend"] = _ =>
            {
                // Creates an amended copy of the form named by the posted Id and returns it,
                // without saving it here.
                var theModel = this.Bind<IRS940Model>();
                // The copied history is restored after mapping, because the new form's mapping
                // would otherwise replace it.
                var history = theModel.History.Copy();
                var IRS940New = Bus.Execute<IRS940>(new IRS940NewFromIRS940Saga
                {
                    IRS940Id = theModel.Id,
                });

                theModel = this.Map<IRS940Model>(IRS940New);
                theModel.History = history;
                return Response.AsJson(theModel, HttpStatusCode.OK);


            };
        }

        /// <summary>
        /// Splits the additional-credit items into groups of five and fills one worksheet page per
        /// group on its own copy of the form, then merges the pages in order. For example, 12 items
        /// give groups starting at 0, 5 and 10 with 5, 5 and 2 items, so the result is three pages.
        /// </summary>
        private MemoryStream GetMultipleWorksheet(IRS940 irs940)
        {
            var fullList = irs940.Form.Worksheet.AdditionalCredit.Items;
            var list = new List<IRS940>();
            for (int i = 0; i < fullList.Count; i += 5)
            {
                // Each page needs its own copy because the item list is replaced per group.
                // Setting it on the shared form would leave only the last group.
                var copy = irs940.Copy();
                // Math.Min keeps the last group within the list; GetRange(10, 2) is used for 12
                // items.
                copy.Form.Worksheet.AdditionalCredit.Items = fullList.GetRange(i, Math.Min(5, fullList.Count - i));
                list.Add(copy);

            }

            var fileList = new List<byte[]>();
            foreach (var item in list)
            {
                // The watermark saga is run again for every page, and each page takes its own
                // result.
                var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                var irs940workSheet = new IRS940_WorksheetPdf
                {
                    IRS940 = item,
                    HasWatermark = hasWatermark,
                    ShowAdditionalCredit = item.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some && !item.Form.Worksheet.HasAdditionalCredit
                };
                var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\940_Worksheet.pdf", IRS940PdfWorksheetMapping.GetMaps(irs940workSheet), true, false).PdfData;
                fileList.Add(output);
            }

            // Merger.Merge joins the page bytes in list order into one PDF, which is returned as a
            // new stream.
            return new MemoryStream(Merger.Merge(fileList, true, true));


        }

        /// <summary>
        /// Loads the company's payrolls for the year and, when there is at least one, replaces the
        /// form's Form with one calculated from them. With no payrolls the form is returned
        /// unchanged, so any values it already held are kept.
        /// </summary>
        private IRS940 Get940NewCalculation(IRS940 irs940, string companyId, int year, bool recalculate)
        {
            var payroll = Bus.Query<PayrollsByCompanyIdQueryResult>(new PayrollsByCompanyIdQuery
            {
                CompanyId = companyId,
                Year = year,

            });
            if (payroll.Payrolls != null && payroll.Payrolls.Count > 0)
            {
                var calculationsIRS940Model = this.Map<List<PayrollCalculationModel>>(payroll.Payrolls);
                var calculations = new CalculateIRS940();
                // The recalculate flag is passed through to CalculateForm, which works from the
                // payroll models and the existing form.
                var form = calculations.CalculateForm(calculationsIRS940Model, irs940, recalculate);
                irs940.Form = form;
            }

            return irs940;
        }

        /// <summary>
        /// Fills the main form and decides from two answers which extra documents to merge after
        /// it. Paying in more than one state adds Schedule A. Having some wages excluded from state
        /// unemployment tax adds the worksheet, split into several pages when more than five
        /// additional-credit items must be shown. The merge order is always main form, Schedule A,
        /// then worksheet.
        /// </summary>
        private MemoryStream GetPdf(IRS940 irs940, string pdfPath, bool isEnglish, string schAPath = "")
        {
            var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            // The additional-credit section is shown only when some wages were excluded and the
            // worksheet does not already record the credit.
            var showAdditionalCredit = irs940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some && !irs940.Form.Worksheet.HasAdditionalCredit;

            // The English stamp repeats its text more times than the Spanish one. The stamp is
            // used only for accepted e-filed forms.
            var eFileMessage = isEnglish
                ? $"{"e-Filed."} - {"e-Filed."} - {"e-Filed."} - {"e-Filed."} - {"e-Filed."} - {"e-Filed."} - {"e-Filed."} - {"e-Filed."} - {"e-Filed."}"
                : $"{"Radicada electrónicamente."} - {"Radicada electrónicamente."}";


            var irs940model = new IRS940Pdf
            {
                IRS940 = irs940,
                HasWatermark = hasWatermark,
                eFileMessage = irs940.EFileStatus == EfileStatusType.Accepted && !String.IsNullOrEmpty(irs940.ConfirmationNumber) ? eFileMessage : String.Empty
            };

            var iRS940Model = new IRS940ScheduleAPdf
            {
                IRS940 = irs940,
                HasWatermark = hasWatermark,
                eFileMessage = irs940.EFileStatus == EfileStatusType.Accepted && !String.IsNullOrEmpty(irs940.ConfirmationNumber) ? eFileMessage : String.Empty
            };

            var worksheet = new IRS940_WorksheetPdf
            {
                IRS940 = irs940,
                HasWatermark = hasWatermark,
                ShowAdditionalCredit = showAdditionalCredit
            };


            // The preparer is looked up among active preparers by the form's PreparerId and set
            // only on the main form model. If no active preparer matches, it stays null.
            irs940model.Preparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x => x.Id == irs940.CompanyInformation.PreparerId);
            // Multi-state forms always include Schedule A after the main form.
            if (irs940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.MoreThanOneState)
            {

                if (irs940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some)
                {
                    var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + pdfPath, IRS940PdfMapping.GetMaps(irs940model), true, false).PdfData;
                    var outputA = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + schAPath, IRS940ScheduleAPdfMapping.GetMaps(iRS940Model), true, false).PdfData;
                    // The split worksheet is used only when the additional-credit section is shown
                    // and has more than five items. Otherwise the single-page worksheet below is
                    // filled.
                    if (showAdditionalCredit && irs940.Form.Worksheet != null && irs940.Form.Worksheet.AdditionalCredit != null &&
                        irs940.Form.Worksheet.AdditionalCredit.Items.Count > 5)
                    {
                        var streamMulti = GetMultipleWorksheet(irs940);
                        return new MemoryStream(Merger.Merge(new List<byte[]> { output, outputA, streamMulti.ToArray() }, true, true));
                    }
                    var outputW = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\940_Worksheet.pdf", IRS940PdfWorksheetMapping.GetMaps(worksheet), true, false).PdfData;
                    return new MemoryStream(Merger.Merge(new List<byte[]> { output, outputA, outputW.ToArray(), }, true, true));

                }
                else
                {
                    // Multi-state forms with no excluded wages merge only the main form and
                    // Schedule A.
                    var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + pdfPath, IRS940PdfMapping.GetMaps(irs940model), true, false).PdfData;
                    var outputA = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + schAPath, IRS940ScheduleAPdfMapping.GetMaps(iRS940Model), true, false).PdfData;
                    return new MemoryStream(Merger.Merge(new List<byte[]> { output, outputA, }, true, true));

                }
            }
            else
            {
                if (irs940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some)
                {
                    var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + pdfPath, IRS940PdfMapping.GetMaps(irs940model), true, false).PdfData;
                    // For a single state the worksheet follows the main form directly, with no
                    // Schedule A.
                    if (showAdditionalCredit)
                    {
                        if (irs940.Form.Worksheet?.AdditionalCredit != null && irs940.Form.Worksheet.AdditionalCredit.Items.Count > 5)
                        {

                            var streamMulti = GetMultipleWorksheet(irs940);
                            return new MemoryStream(Merger.Merge(new List<byte[]> { output, streamMulti.ToArray() }, true, true));
                        }
                    }
                    var outputW = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\940_Worksheet.pdf", IRS940PdfWorksheetMapping.GetMaps(worksheet), true, false).PdfData;
                    return new MemoryStream(Merger.Merge(new List<byte[]> { output, outputW }, true, true));

                }
                else
                {
                    // A single state with no excluded wages returns just the main form, with no
                    // merge.
                    var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + pdfPath, IRS940PdfMapping.GetMaps(irs940model), true, false).PdfData;
                    return new MemoryStream(output);
                }
            }
        }

        /// <summary>
        /// Fills one worksheet page from the template at pdfPath. The additional-credit section is
        /// shown under the same rule as in GetPdf.
        /// </summary>
        private MemoryStream GetWorksheetPdf(IRS940 irs940, string pdfPath)
        {
            var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            var irs940WorkSheet = new IRS940_WorksheetPdf
            {
                IRS940 = irs940,
                HasWatermark = hasWatermark,
                ShowAdditionalCredit = irs940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some && !irs940.Form.Worksheet.HasAdditionalCredit
            };
            var output = Generator.Generate(Path.GetDirectoryName(this.GetType().Assembly.Location) + pdfPath, IRS940PdfWorksheetMapping.GetMaps(irs940WorkSheet), true, false).PdfData;
            return new MemoryStream(output);

        }




        /// <summary>
        /// Compares street, urbanization, city, state and zip after trimming, and returns true at
        /// the first difference. A field counts only when both sides are non-null, so a value
        /// missing on either side never counts as a change.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, IRS940CompanyInfoModel companyModel)
        {
            var defaultAddress = defaultCompany.PostalAddress;
            var companyAddress = companyModel.PostalAddress;
            // Trimming makes " Main St " and "Main St" equal, so padding alone is not a change.
            if (defaultAddress.Street != null && companyAddress.Street != null && defaultAddress.Street.Trim() != companyAddress.Street.Trim())
            {
                return true;
            }

            if (defaultAddress.Urbanization != null && companyAddress.Urbanization != null && defaultAddress.Urbanization.Trim() != companyAddress.Urbanization.Trim())
            {
                return true;
            }

            if (defaultAddress.City != null && companyAddress.City != null && defaultAddress.City.Trim() != companyAddress.City.Trim())
            {
                return true;
            }

            if (defaultAddress.State != null && companyAddress.State != null && defaultAddress.State.Trim() != companyAddress.State.Trim())
            {
                return true;
            }

            if (defaultAddress.Zip != null && companyAddress.Zip != null && defaultAddress.Zip.Trim() != companyAddress.Zip.Trim())
            {
                return true;
            }

            // When nothing differs, the combined flag on the passed model is also cleared. Callers
            // then set that flag again from both checks.
            companyModel.HasDifferentCompanyInformation = false;
            return false;

        }
        /// <summary>
        /// Compares the legal name first and then the commercial name, both trimmed. If either
        /// legal name is null the result is false and the commercial names are never checked.
        /// </summary>
        public bool HasCompanyNameChange(Company defaultCompany, IRS940CompanyInfoModel companyModel)
        {
            if (defaultCompany.Name == null || companyModel.CompanyName == null)
            {
                return false;
            }
            if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim())
            {
                return true;
            }

            // A null commercial name on either side counts as no change. For example, equal legal
            // names with commercial names "A" and "B" return true, but "A" against null returns
            // false.
            if (defaultCompany.CommercialName == null || companyModel.CommercialName == null)
            {
                return false;
            }

            if (defaultCompany.CommercialName.Trim() != companyModel.CommercialName.Trim())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the form named by IRS940Id, sets its AmendedBy to the amending form's Id and saves
        /// it, so the earlier form records which form amends it.
        /// </summary>
        private void UpdateAmendedBy(string IRS940Id, string AmendedById)
        {
            var query = new IRS940Query
            {
                IRS940Id = IRS940Id
            };
            var irsToUpdate = Bus.Query<IRS940>(query);
            irsToUpdate.AmendedBy = AmendedById;

            Bus.Send(new IRS940SaveCommand { IRS940 = irsToUpdate });

        }
    }
}
