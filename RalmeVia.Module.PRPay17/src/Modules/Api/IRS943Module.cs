/*
 * Exposes an HTTP JSON and PDF API for an annual IRS 943 return and its 943-A attachment, keyed by
 * company and year. Each route reads data through Bus.Query and computes form values with
 * CalculateAnnualReport_943. Routes that save send IRS943AnnualReturnSaveCommand, and PDF routes
 * fill bundled templates through PdfEngine using the IRS943 mapping classes.
 * ShouldShowWatermarksSaga decides whether PDFs carry a watermark. The public comparison helpers
 * check posted company details against the stored Company record to set the name-change and
 * address-change flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using simplyCQRS;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay16;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Nancy module whose only state is what Nancy supplies per request; each route rebuilds its
    /// own data from the bus, so routes can be called in any order.
    /// </summary>
    public class IRS943Module : NancyModule
    {
        /// <summary>
        /// All routes are registered here, relative to the base path taken from
        /// RoutesConfig.Instance.ApiIRS943.
        /// </summary>
        public IRS943Module()
            : base(RoutesConfig.Instance.ApiIRS943)
        {
            // Runs LicenseStatusSaga for the current module's name and returns the resulting
            // LicenseStatus enum value as its string name, wrapped in cj.
            Get["/license"] = o =>
            {
                var application = ModuleConfig.GetModuleConfigCurrent().Name;

                var licenseStatusSaga = new LicenseStatusSaga { Application = application };

                return Response.AsJson(new cj<string>(Bus.Execute<LicenseStatus>(licenseStatusSaga).ToString()));
            };

            Get["/info"] = _ =>
            {
                // The company id comes from the query string; the year is not taken from the
                // request but from the application record below.
                var companyId = (string)Request.Query["companyId"];

                var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

                // int.Parse throws if the application's Year text is not numeric, so this route
                // fails rather than guessing a year.
                var irS943 = Bus.Query<Data.Entities.IRS943>(new IRS943Query { CompanyId = companyId, Year = int.Parse(application.Year) });

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                // When the stored return maps to null, the response starts from a new model seeded
                // only with the company's current data.
                var result = this.Map<IRS943Model>(irS943) ?? new IRS943Model { CompanyInformation = this.Map<IRS943CompanyInfoModel>(company) };

                var preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // Year, change flags, active preparers and EIN are always overwritten here, so the
                // EIN comes from the company record even when a saved return holds another value.
                result.Year = int.Parse(application.Year);
                result.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, result.CompanyInformation);
                result.CompanyInformation.AddressChange = HasAddressChange(company, result.CompanyInformation);
                result.CompanyInformation.Preparers = preparers;
                result.CompanyInformation.EIN = company.EIN;


                return Response.AsJson(this.Map<IRS943ResultModel>(result));
            };

            // Serves an empty 943 template in the requested language: languageid "1" picks the
            // English files, and any other value, such as "2", picks the other language.
            Get["/pdf/{languageid}"] = o =>
            {
                var pdfVersion = (string)o.languageid == "1" ? "943en.pdf" : "943pr.pdf";
                var fBlank = (string)o.languageid == "1" ? "IRS943EN_blank.pdf" : "IRS943PR_blank.pdf";
                // forceDownload must be present and convertible to bool for this cast to succeed.
                var forceDown = (bool)Request.Query["forceDownload"];

                var shouldShowWatermarksSaga = new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name };
                bool showWatermark = Bus.Execute<bool>(shouldShowWatermarksSaga);

                // With a watermark, the template is run through the PDF generator with a mapping
                // that only sets the watermark; without one, the template bytes are streamed
                // unchanged.
                if (showWatermark)
                {
                    // Show Iminent Watermark
                    var empty = new WatermarkEmptyPdf() { HasWatermark = true };
                    var emptyWatermark = PdfEngine.Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", pdfVersion), WatermarkEmptyPdfMapping.GetMaps(empty), true, false);
                    byte[] data = emptyWatermark.PdfData;
                    var newStream = new MemoryStream(data);
                    return new FileResponse(() => newStream, "application/pdf", string.Format("\\Pdf\\{0}", pdfVersion), forceDown);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(System.IO.File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", pdfVersion))), "application/pdf", fBlank, forceDown);
                }
            };

            // Same flow as the 943 template route, but it serves the 943-A template files.
            Get["/pdf943A/{languageid}"] = o =>
            {
                var pdfVersion = (string)o.languageid == "1" ? "943en_a.pdf" : "943pr_a.pdf";
                var fBlank = (string)o.languageid == "1" ? "IRS943A_EN_blank.pdf" : "IRS943A_PR_blank.pdf";
                var forceDown = (bool)Request.Query["forceDownload"];

                var shouldShowWatermarksSaga = new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name };
                bool showWatermark = Bus.Execute<bool>(shouldShowWatermarksSaga);

                if (showWatermark)
                {
                    // Show Iminent Watermark
                    var empty = new WatermarkEmptyPdf() { HasWatermark = true };
                    var emptyWatermark = PdfEngine.Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", pdfVersion), WatermarkEmptyPdfMapping.GetMaps(empty), true, false);
                    byte[] data = emptyWatermark.PdfData;
                    var newStream = new MemoryStream(data);
                    return new FileResponse(() => newStream, "application/pdf", string.Format("\\Pdf\\{0}", pdfVersion), forceDown);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(System.IO.File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", pdfVersion))), "application/pdf", fBlank, forceDown);
                }
            };


            // Calculates a form from the posted model without saving it; the caller gets back
            // either a new return or the stored one with a freshly calculated form.
            Post["/form"] = _ =>
            {
                var model = this.Bind<IRS943Model>();
                // The lookup is by company and year from the posted model, not by return id.
                var irS943 = Bus.Query<IRS943>(new IRS943Query { CompanyId = model.CompanyId, Year = model.Year });

                var calculate = new CalculateAnnualReport_943();

                // A company with no stored return for that year gets both recalculation flags
                // forced on, so ReturnForm builds the full form and tax liability from scratch.
                if (irS943 == null)
                {
                    model.RecalculateForm = true;
                    model.RecalcTaxLiability = true;
                }

                // The form is calculated before the branch because both paths use it.
                var form = calculate.ReturnForm(model);

                if (irS943 == null)
                {
                    // The new return is only built and returned here; it is saved through POST
                    // "/".
                    irS943 = new IRS943
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<IRS943CompanyInfo>(model.CompanyInformation),
                        Year = model.Year,
                        Form = form,
                        IsFinalReturn = model.IsFinalReturn,
                        Submitted = model.Submitted
                    };
                    model = this.Map<IRS943Model>(irS943);
                    return Response.AsJson(this.Map<IRS943ResultModel>(model));
                }
                else
                {
                    // A submitted return keeps its stored company information; only unsubmitted
                    // returns take the posted company details.
                    if (!irS943.Submitted)
                    {
                        var applyNext = irS943.Form.ApplyToNextReturnOrReimburse;
                        irS943.Form.ApplyToNextReturnOrReimburse = applyNext;
                        irS943.CompanyInformation = this.Map<IRS943CompanyInfo>(model.CompanyInformation);
                    }
                    // IsFinalReturn and Submitted are always copied from the posted model, even on
                    // submitted returns.
                    irS943.IsFinalReturn = model.IsFinalReturn;
                    irS943.Submitted = model.Submitted;
                    model = this.Map<IRS943Model>(irS943);
                    // The response carries the newly calculated form, not the stored one, while
                    // the other fields come from the stored return.
                    model.Form = this.Map<IRS943FormModel>(form);
                    return Response.AsJson(this.Map<IRS943ResultModel>(model));
                }
            };

            // Saves a return: a new one is calculated and saved with a default preparer, while an
            // existing unsubmitted one is saved as posted.
            Post["/"] = _ =>
            {
                var model = this.Bind<IRS943Model>();

                var irS943 = this.Map<IRS943>(model);

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = model.CompanyId
                });

                // The change flags are set on the posted model before it is mapped again in the
                // update branch, so a saved existing return includes them.
                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, model.CompanyInformation);
                model.CompanyInformation.AddressChange = HasAddressChange(company, model.CompanyInformation);

                // An id that is null or the text "0" marks a return that has not been stored yet.
                if (irS943.Id == null || irS943.Id == "0")
                {
                    // Picks the id of the first active preparer marked as default, or null when
                    // there is none.
                    var defaultPreparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).Where(x => x.IsDefaultPreparer).Select(n => n.Id).FirstOrDefault();

                    var calculate = new CalculateAnnualReport_943();
                    var form = calculate.ReturnForm(model);

                    irS943 = new IRS943
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<IRS943CompanyInfo>(model.CompanyInformation),
                        Year = model.Year,
                        Form = form
                    };

                    // A preparer chosen in the posted company info wins; the default preparer is
                    // used only when none was chosen.
                    irS943.CompanyInformation.PreparerId = irS943.CompanyInformation.PreparerId ?? defaultPreparer;

                    Bus.Send(new IRS943AnnualReturnSaveCommand { IRS943 = irS943 });
                    var annualForm = this.Map<IRS943Model>(irS943);
                    // Only the name-change flag is recomputed here; the address flag comes through
                    // the mapping from the posted company info.
                    annualForm.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, annualForm.CompanyInformation);
                    return Response.AsJson(this.Map<IRS943ResultModel>(annualForm));
                }
                else
                {
                    // Submitted returns are not sent for saving; the route still returns the
                    // posted model.
                    if (!irS943.Submitted)
                    {
                        irS943 = this.Map<IRS943>(model);
                        Bus.Send(new IRS943AnnualReturnSaveCommand { IRS943 = irS943 });
                    }
                }

                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, model.CompanyInformation);
                return Response.AsJson(this.Map<IRS943ResultModel>(model));
            };

            // Renders the stored return for the current application year as a filled 943 PDF.
            Get["/pdfForm/{languageid}"] = o =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDown = (bool)Request.Query["forceDownload"];
                var lang = (string)o.languageid;

                var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                var irS943 = Bus.Query<Data.Entities.IRS943>(new IRS943Query { CompanyId = companyId, Year = int.Parse(application.Year) });

                // A missing return produces a bad-request JSON message; the language id is parsed
                // as an int to choose the message text.
                if (irS943 == null)
                    return Response.BadRequestAsJson(MessageHelper.NoData(int.Parse(lang)));

                // An empty MonthlyTaxLiability is supplied so the PDF mapping always has an object
                // to read.
                if (irS943.Form.MonthlyTaxLiability == null)
                    irS943.Form.MonthlyTaxLiability = new MonthlyTaxLiability();

                // The file name is built from EIN and year, so EIN X and year Y give
                // "943EN_X_Y.pdf" in both languages.
                var fileName = string.Format("943EN_{0}_{1}.pdf", irS943.CompanyInformation.EIN, irS943.Year);
                var pdf = lang == "1" ? "\\Pdf\\943en.pdf" : "\\Pdf\\943pr.pdf";

                var metadata = GetPdf(irS943, pdf);

                return new FileResponse(() => metadata, "application/pdf", fileName, forceDown);
            };

            // Returns the 943-A form for a return found by id, computing it when needed.
            Post["/IRS943A"] = _ =>
            {
                var model = this.Bind<IRS943Model>();
                var irS943 = Bus.Query<IRS943>(new IRS943Query { IRS943Id = model.Id });

                // With no stored return, the posted model becomes the return and the 943-A is
                // calculated from the company's data.
                if (irS943 == null)
                {
                    irS943 = this.Map<IRS943>(model);
                    var form943A = CalculateAnnualReport_943.ReturnIRS943A(model.CompanyId);
                    irS943.IRS943A = this.Map<IRS943AForm>(form943A);
                }
                else
                {
                    // For an unsubmitted return, a missing 943-A is calculated, and an existing
                    // one is recalculated only when the posted 943-A asks for it through
                    // ForceRecalc.
                    if (!irS943.Submitted)
                    {
                        if (irS943.IRS943A == null)
                        {
                            var form943A = CalculateAnnualReport_943.ReturnIRS943A(model.CompanyId);
                            irS943.IRS943A = this.Map<IRS943AForm>(form943A);
                        }
                        else
                        {
                            if (model.IRS943A.ForceRecalc) 
                            {
                                var form943A = CalculateAnnualReport_943.ReturnIRS943A(model.CompanyId);
                                irS943.IRS943A = this.Map<IRS943AForm>(form943A);
                            }
                        }
                    }
                }

                // If no 943-A exists after the steps above, an initialized form for the posted
                // year is used, locked when the return is already submitted.
                if (irS943.IRS943A == null)
                {
                    irS943.IRS943A = IRS943AForm.Initialize(model.Year);
                    irS943.IRS943A.IsLocked = irS943.Submitted;
                }

                var irsform943A = this.Map<IRS943AFormModel>(irS943.IRS943A);
                return Response.AsJson(this.Map<IRS943AFormResultModel>(this.Map<IRS943AFormResultModel>(irsform943A)));

            };

            // Saves the posted return, including its 943-A, exactly as mapped from the request,
            // with no recalculation or submitted check.
            Put["/IRS943A"] = _ =>
            {
                var model = this.Bind<IRS943Model>();
                var irS943 = this.Map<IRS943>(model);
                // A null mapping result is reported as a bad request before anything is sent to
                // the bus.
                if (irS943 == null)
                {
                    return Response.BadRequestAsJson("IRS943IRS943A not found.");
                }
                Bus.Send(new IRS943AnnualReturnSaveCommand { IRS943 = irS943 });
                return Response.AsJson(this.Map<IRS943ResultModel>(model));
            };

            Get["/pdfForm943A/{languageid}"] = o =>
            {
                // The return is found by its id from the query string rather than by company and
                // year.
                var irs943Id = (string)Request.Query["id"];
                var forceDown = (bool)Request.Query["forceDownload"];

                var irS943 = Bus.Query<IRS943>(new IRS943Query { IRS943Id = irs943Id });

                // As in the 943 PDF route, an empty MonthlyTaxLiability is supplied before
                // rendering.
                if (irS943.Form.MonthlyTaxLiability == null)
                    irS943.Form.MonthlyTaxLiability = new MonthlyTaxLiability();

                var fileName = string.Format("943EN_{0}_{1}.pdf", irS943.CompanyInformation.EIN, irS943.Year);
                // languageid "1" selects the English 943-A template; any other value selects the
                // other one.
                var pdf = (string)o.languageid == "1" ? "\\Pdf\\943en_a.pdf" : "\\Pdf\\943pr_a.pdf";

                var metadata = Get943APdf(irS943, pdf);

                return new FileResponse(() => metadata, "application/pdf", fileName, forceDown);
            };

            // Recalculates the monthly tax liability from the posted model only; nothing is read
            // from or saved to storage.
            Post["/calculateTotalYear"] = _ =>
            {
                var model = this.Bind<IRS943Model>();
                var calculate = new CalculateAnnualReport_943();
                model.Form.MonthlyTaxLiability = calculate.CalculateMonthlyTaxLiabilityModel(model);
                return Response.AsJson(this.Map<IRS943ResultModel>(model));
            };

            // Recalculates a posted 943-A model and returns it without saving.
            Post["/calcIRS943A"] = _ =>
            {
                var model = this.Bind<IRS943AFormModel>();
                var calculate = new CalculateAnnualReport_943();
                model = calculate.CalculateIRS943AFormModel(model);
                return Response.AsJson(this.Map<IRS943AFormResultModel>(model));
            };

            // Builds a new 943-A for a company from current data; an unknown company id returns a
            // bad request instead of an empty form.
            Get["/recalcIRS943A"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                if (company == null)
                {
                    return Response.BadRequestAsJson("Company not found.");
                }

                var result = this.Map<IRS943AFormModel>(GetNewIRS943A(company.Id));

                return Response.AsJson(this.Map<IRS943AFormResultModel>(result));
            };
        }

        /// <summary>
        /// Fills the 943 template at pdfPath, taken relative to this assembly's folder, with the
        /// return, preparer data and watermark flag, and returns the result as a stream.
        /// </summary>
        private MemoryStream GetPdf(IRS943 irs943, string pdfPath)
        {
            var shouldShowWatermarksSaga = new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name };
            bool showWatermark = Bus.Execute<bool>(shouldShowWatermarksSaga);

            // A missing preparer is replaced by an empty Preparer for the initial data object.
            var preparerData = Bus.Query<Preparer>(new PreparerQuery { Id = irs943.CompanyInformation.PreparerId }) ?? new Preparer();

            var data = new IRS943Pdf
            {
                TaxReturn = irs943,
                Preparer = preparerData,
                HasWatermark = showWatermark
            };

            // The depositor boxes are only considered when total taxes after adjustments reach
            // 2500; for example, 2499.99 leaves both unset.
            if (irs943.Form.TotalTaxesAfterAdjustments >= Convert.ToDecimal(2500))
            {
                // TypeOfDepositorId 2 marks the monthly box and 1 the semiweekly box, and either
                // one also needs a stored depositor record and a non-negative monthly total.
                data.IsMonthlyScheduleDepositors = irs943.CompanyInformation.QuarterIRSDepartment != null && irs943.Form.MonthlyTaxLiability != null && irs943.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 2 && irs943.Form.MonthlyTaxLiability.Total >= decimal.Zero;
                data.IsSemiweeklyScheduleDepositors = irs943.CompanyInformation.QuarterIRSDepartment != null && irs943.Form.MonthlyTaxLiability != null && irs943.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == 1 && irs943.Form.MonthlyTaxLiability.Total >= decimal.Zero;
            }

            // The preparer is looked up again among active preparers by the return's preparer id,
            // and this value is what the mapping receives.
            data.Preparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x => x.Id == irs943.CompanyInformation.PreparerId);

            var metadata = PdfEngine.Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + pdfPath,
                                                   IRS943PdfMapping.GetMaps(data), true, false);

            return new MemoryStream(metadata.PdfData);
        }

        /// <summary>
        /// Fills the 943-A template at pdfPath with the return and watermark flag; unlike GetPdf it
        /// adds no preparer or depositor data.
        /// </summary>
        private MemoryStream Get943APdf(IRS943 irs943, string pdfPath)
        {
            var shouldShowWatermarksSaga = new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name };
            bool showWatermark = Bus.Execute<bool>(shouldShowWatermarksSaga);

            var data = new IRS943_APdf
            {
                TaxReturn = irs943,
                HasWatermark = showWatermark
            };

            var metadata = PdfEngine.Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + pdfPath,
                                                   IRS943APdfMapping.GetMaps(data), true, false);

            return new MemoryStream(metadata.PdfData);
        }

        /// <summary>
        /// Reports whether the posted company info differs from the stored company in its postal
        /// address or in its quarterly IRS settings.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, IRS943CompanyInfoModel companyModel)
        {
            var defaultCompanyInformation = defaultCompany.PostalAddress;
            var companyInformation = companyModel.PostalAddress;

            // Each address field is compared only when both sides are non-null, after trimming; "
            // Main St" and "Main St" count as equal, and a null on either side counts as no
            // change.
            if (defaultCompanyInformation.Street != null && companyInformation.Street != null && defaultCompanyInformation.Street.Trim() != companyInformation.Street.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.Urbanization != null && companyInformation.Urbanization != null && defaultCompanyInformation.Urbanization.Trim() != companyInformation.Urbanization.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.City != null && companyInformation.City != null && defaultCompanyInformation.City.Trim() != companyInformation.City.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.State != null && companyInformation.State != null && defaultCompanyInformation.State.Trim() != companyInformation.State.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.Zip != null && companyInformation.Zip != null && defaultCompanyInformation.Zip.Trim() != companyInformation.Zip.Trim())
            {
                return true;
            }

            // The IRS settings are checked only when the stored company has them; the posted
            // QuarterIRSDepartment is then read without a null check.
            if (defaultCompany.QuarterlyInformation != null && defaultCompany.QuarterlyInformation.IRSDepartment != null)
            {
                var defaultCompanyQuarterIRSDepartment = defaultCompany.QuarterlyInformation.IRSDepartment;
                var companyQuarterIRSDepartment = companyModel.QuarterIRSDepartment;
                if (defaultCompanyQuarterIRSDepartment.HasFiledForm8655 != companyQuarterIRSDepartment.HasFiledForm8655)
                {
                    return true;
                }

                if (defaultCompanyQuarterIRSDepartment.IsFinalReturn != companyQuarterIRSDepartment.IsFinalReturn)
                {
                    return true;
                }

                if (defaultCompanyQuarterIRSDepartment.IsSeasonal != companyQuarterIRSDepartment.IsSeasonal)
                {
                    return true;
                }

                // The stored date is formatted as yyyy-MM-dd and compared as text, so the posted
                // value must use that same format to match.
                if (defaultCompanyQuarterIRSDepartment.FinalDepositDate != null && defaultCompanyQuarterIRSDepartment.FinalDepositDate.Value.ToString("yyyy-MM-dd") != companyQuarterIRSDepartment.FinalDepositDate)
                {
                    return true;
                }

                if (defaultCompanyQuarterIRSDepartment.TypeOfDepositorId != null && defaultCompanyQuarterIRSDepartment.TypeOfDepositorId != companyQuarterIRSDepartment.TypeOfDepositorId)
                {
                    return true;
                }

            }

            // The model's flag is reset only on the no-difference path; a detected difference
            // returns true without touching it.
            companyModel.HasDifferentCompanyInformation = false;

            return false;
        }

        /// <summary>
        /// Same trimmed, null-skipping address comparison as above, plus a country check for
        /// foreign addresses instead of the IRS settings.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, IRS943CompanyInfoModel companyModel)
        {
            var defaultCompanyInformation = defaultCompany.PostalAddress;
            var companyInformation = companyModel.PostalAddress;

            if (defaultCompanyInformation.Street != null && companyInformation.Street != null && defaultCompanyInformation.Street.Trim() != companyInformation.Street.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.Urbanization != null && companyInformation.Urbanization != null && defaultCompanyInformation.Urbanization.Trim() != companyInformation.Urbanization.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.City != null && companyInformation.City != null && defaultCompanyInformation.City.Trim() != companyInformation.City.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.State != null && companyInformation.State != null && defaultCompanyInformation.State.Trim() != companyInformation.State.Trim())
            {
                return true;
            }

            if (defaultCompanyInformation.Zip != null && companyInformation.Zip != null && defaultCompanyInformation.Zip.Trim() != companyInformation.Zip.Trim())
            {
                return true;
            }

            // A null stored country is treated as empty, so a foreign posted address with any
            // non-empty country counts as a change.
            var defaultCountry = defaultCompanyInformation.Country ?? string.Empty;
            var currentCountry = companyModel.PostalAddress.Country;

            if (companyInformation.IsForeign && defaultCountry.Trim() != currentCountry.Trim())
            {
                return true;
            }

            companyModel.HasDifferentCompanyInformation = false;

            return false;
        }

        /// <summary>
        /// Compares legal name first, then commercial name, trimmed; a null on either side of a
        /// pair stops the check with false.
        /// </summary>
        public bool HasCompanyNameChange(Company defaultCompany, IRS943CompanyInfoModel companyModel)
        {
            // If either legal name is null, the commercial names are never compared.
            if (defaultCompany.Name == null || companyModel.CompanyName == null)
                return false;

            if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim())
            {
                return true;
            }

            if (defaultCompany.CommercialName == null || companyModel.CommercialName == null)
                return false;

            if (defaultCompany.CommercialName.Trim() != companyModel.CommercialName.Trim())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh 943-A for the company through the shared calculator; used by the
        /// recalculation route.
        /// </summary>
        private IRS943AForm GetNewIRS943A(string companyId)
        {
            var defaultForm943A = CalculateAnnualReport_943.ReturnIRS943A(companyId);
            return defaultForm943A;
        }
    }
}
