/*
 * Serves the HTTP routes for one annual return per company and year. The routes read or create the
 * return, recalculate its form and its A schedule, save it through the command bus and stream
 * blank or filled PDF templates. State is read through Bus queries and written only by sending
 * IRS943AnnualReturnSaveCommand; the module declares no fields. GET routes take the year from the
 * Application query, while POST routes use the year in the bound model. HasCompanyNameChange and
 * HasAddressChange compare the model with the current company record to set change flags before
 * responses are built, and the PDF routes consult the watermark saga and render through Generator
 * with a mapping built from a PDF model.
 */
using FluentValidation.Results;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Client.Linq;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class IRS943Module : NancyModule
    {
        /// <summary>
        /// Route handlers are registered as lambdas here, relative to the base path from
        /// RoutesConfig.Instance.ApiIRS943, and each one runs per request.
        /// </summary>
        public IRS943Module() : base(RoutesConfig.Instance.ApiIRS943)
        {
            Get["/license"] = _ =>
            {
                // The license state comes from LicenseStatusSaga for the current module's
                // configured name and is returned as its ToString text under cardStatus.
                var licenseStatus = Bus.Execute<LicenseStatus>(new LicenseStatusSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });
                return Response.AsJson(new { cardStatus = licenseStatus.ToString() }, HttpStatusCode.OK);
            };
            Get["/info"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                // The tax year is the application's Year string parsed with int.Parse, so a
                // non-numeric year throws before any return is looked up.
                Application app = Bus.Query<Application>(new ApplicationQuery());
                IRS943 irs943 = Bus.Query<IRS943>(new IRS943Query
                {
                    CompanyId = companyId,
                    Year = int.Parse(app.Year)
                });

                // The company record is needed whatever is stored: it seeds a new model, drives
                // both change flags and supplies the EIN.
                Company defaultCompany = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

                IRS943Model model = this.Map<IRS943Model>(irs943);
                // A null mapping result is replaced by a new model whose company information is
                // seeded from the company record.
                if (model == null)
                {
                    model = new IRS943Model();
                    model.CompanyInformation = this.Map<IRS943CompanyInfoModel>(defaultCompany);
                }

                List<Preparer> preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // These fields are refreshed on every read, whether or not a return was stored.
                // The year follows the application, the change flags compare saved company info
                // with the current company, the active preparers are attached, and the EIN comes
                // from the company record rather than the stored return.
                model.Year = int.Parse(app.Year);
                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.AddressChange = HasAddressChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.Preparers = preparers;
                model.CompanyInformation.EIN = defaultCompany.EIN;

                return Response.AsJson(this.Map<IRS943ResultModel>(model));
            };
            Get["/pdf/{languageid}"] = o =>
            {
                // languageid "1" selects the files named en; any other value selects the files
                // named pr.
                var pdfVersion = o.languageid == "1" ? "943en.pdf" : "943pr.pdf";
                var blankVersion = o.languageid == "1" ? "IRS943EN_blank.pdf" : "IRS943PR_blank.pdf";

                var forceDownload = (bool)Request.Query["forceDownload"];

                bool shouldShowWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                // With watermarks on, the template is filled from a WatermarkEmptyPdf mapping with
                // HasWatermark set. The generated bytes are wrapped in one stream before the
                // response is built, and the factory returns that same stream.
                if (shouldShowWatermark)
                {
                    WatermarkEmptyPdf model = new WatermarkEmptyPdf { HasWatermark = true };

                    var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}", WatermarkEmptyPdfMapping.GetMaps(model), true, false);
                    var pdfResult = new MemoryStream(result.PdfData);

                    return new FileResponse(() => pdfResult, "application/pdf", $"\\Pdf\\{pdfVersion}", forceDownload);
                }

                // Without watermarks, the template is read from the Pdf folder beside the assembly
                // each time the stream factory runs, and it is offered under the blank file name.
                return new FileResponse(() =>
                    new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}")),
                    "application/pdf", blankVersion, forceDownload);
            };
            // Follows the same flow as the /pdf route, using the A schedule templates and blank
            // names.
            Get["/pdf943A/{languageid}"] = o =>
            {
                var pdfVersion = o.languageid == "1" ? "943en_a.pdf" : "943pr_a.pdf";
                var blankVersion = o.languageid == "1" ? "IRS943A_EN_blank.pdf" : "IRS943A_PR_blank.pdf";

                var forceDownload = (bool)Request.Query["forceDownload"];

                bool shouldShowWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                if (shouldShowWatermark)
                {
                    WatermarkEmptyPdf model = new WatermarkEmptyPdf { HasWatermark = true };

                    var result = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}", WatermarkEmptyPdfMapping.GetMaps(model), true, false);
                    var pdfResult = new MemoryStream(result.PdfData);

                    return new FileResponse(() => pdfResult, "application/pdf", $"\\Pdf\\{pdfVersion}", forceDownload);
                }

                return new FileResponse(() =>
                    new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}")),
                    "application/pdf", blankVersion, forceDownload);
            };
            // Computes and returns a form without saving anything; the stored return only decides
            // whether recalculation is forced and which stored values are echoed.
            Post["/form"] = _ =>
            {
                IRS943Model model = this.Bind<IRS943Model>();
                // The return is looked up by the request's company and year, not by Id.
                IRS943 irsAnnual = Bus.Query<IRS943>(new IRS943Query
                {
                    CompanyId = model.CompanyId,
                    Year = model.Year
                });
                CalculateAnnualReport_943 calc = new CalculateAnnualReport_943();
                // With no stored return, both recalculation flags are set so that ReturnForm is
                // asked to recalculate the form and the tax liability; otherwise the flags sent by
                // the client decide.
                if (irsAnnual == null)
                {
                    model.RecalculateForm = true;
                    model.RecalcTaxLiability = true;
                }
                IRS943Form form = calc.ReturnForm(model);

                // A new return's response is built from an unsaved IRS943 carrying the calculated
                // form and the request's final-return and submitted flags.
                if (irsAnnual == null)
                {
                    irsAnnual = new IRS943
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<IRS943CompanyInfo>(model.CompanyInformation),
                        Year = model.Year,
                        Form = form,
                        IsFinalReturn = model.IsFinalReturn,
                        Submitted = model.Submitted
                    };
                    model = this.Map<IRS943Model>(irsAnnual);

                    return Response.AsJson(this.Map<IRS943ResultModel>(model));
                }

                // Submitted returns keep their stored company information; unsubmitted ones take
                // it from the request.
                if (!irsAnnual.Submitted)
                {
                    irsAnnual.Form.ApplyToNextReturnOrReimburse = irsAnnual.Form.ApplyToNextReturnOrReimburse;
                    irsAnnual.CompanyInformation = this.Map<IRS943CompanyInfo>(model.CompanyInformation);
                }
                // Final-return and submitted flags are copied from the request even when the
                // stored return is already submitted.
                irsAnnual.IsFinalReturn = model.IsFinalReturn;
                irsAnnual.Submitted = model.Submitted;
                // The freshly calculated form replaces the stored one only in the returned model;
                // storage is not touched.
                model = this.Map<IRS943Model>(irsAnnual);
                model.Form = this.Map<IRS943FormModel>(form);

                return Response.AsJson(this.Map<IRS943ResultModel>(model));

            };
            Post["/"] = _ =>
            {
                IRS943Model model = this.Bind<IRS943Model>();
                // The bound model is mapped to an entity here only to read its Id; the branches
                // below build the entity they save.
                IRS943 irs943 = this.Map<IRS943>(model);

                Company defaultCompany = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = model.CompanyId
                });

                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, model.CompanyInformation);
                model.CompanyInformation.AddressChange = HasAddressChange(defaultCompany, model.CompanyInformation);

                // A null or "0" Id marks a new return. The form is calculated, the default active
                // preparer is filled in when none was given, and the return is saved and echoed
                // back.
                if (irs943.Id == null || irs943.Id == "0")
                {
                    // Takes the Id of the first active preparer flagged as default, or null when
                    // there is none.
                    var firstPrepareId = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).Where(x => x.IsDefaultPreparer).Select(n => n.Id).FirstOrDefault();

                    CalculateAnnualReport_943 calc = new CalculateAnnualReport_943();
                    IRS943Form form = calc.ReturnForm(model);

                    irs943 = new IRS943
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<IRS943CompanyInfo>(model.CompanyInformation),
                        Year = model.Year,
                        Form = form
                    };
                    // The ?? keeps a preparer chosen in the request and falls back to the default
                    // only when none was set.
                    irs943.CompanyInformation.PreparerId = irs943.CompanyInformation.PreparerId ?? firstPrepareId;

                    Bus.Send(new IRS943AnnualReturnSaveCommand
                    {
                        IRS943 = irs943
                    });


                    model = this.Map<IRS943Model>(irs943);
                    model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, model.CompanyInformation);

                    return Response.AsJson(this.Map<IRS943ResultModel>(model));
                }

                // it's not new, but it's not submitted
                IRS943 storedIrs943 = Bus.Query<IRS943>(new IRS943Query
                {
                    IRS943Id = irs943.Id
                });
                // The stored record's Submitted flag decides; only when nothing is stored does the
                // request's own flag count. A stored record is updated by mapping the model onto
                // it, otherwise a new entity is mapped from the model. Submitted returns are not
                // saved, but the request model is still echoed.
                if (!(storedIrs943 ?? irs943).Submitted)
                {
                    Bus.Send(new IRS943AnnualReturnSaveCommand
                    {
                        IRS943 = storedIrs943 == null ? this.Map<IRS943>(model) : this.Map(model, storedIrs943)
                    });
                }

                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(defaultCompany, model.CompanyInformation);

                return Response.AsJson(this.Map<IRS943ResultModel>(model));

            };
            Get["/pdfForm/{languageid}"] = o =>
            {
                string companyId = Request.Query["companyId"];
                bool forceDownload = (bool)Request.Query["forceDownload"];
                var application = Bus.Query<Application>(new ApplicationQuery());
                string languageId = (string)o.languageid;
                IRS943 irs943 = Bus.Query<IRS943>(new IRS943Query
                {
                    CompanyId = companyId,
                    Year = int.Parse(application.Year)
                });
                // When no return exists for the company and the application's year, a no-data
                // message in the requested language is returned, which needs languageid to parse
                // as an int.
                if (irs943 == null)
                {
                    return Response.BadRequestAsJson(MessageHelper.NoData(int.Parse(languageId)));
                }

                // A missing monthly liability is replaced by an empty one, so later reads of it
                // get an object instead of null.
                if (irs943.Form.MonthlyTaxLiability == null)
                    irs943.Form.MonthlyTaxLiability = new MonthlyTaxLiability();

                // The download name embeds EIN and year; for example, an EIN of 12-3456789 gives
                // 943EN_12-3456789_{Year}.pdf, with the EN prefix used for both languages.
                var pdfName = $"943EN_{irs943.CompanyInformation.EIN}_{irs943.Year}.pdf";
                var pdfVersion = languageId == "1" ? @"\Pdf\943en.pdf" : @"\Pdf\943pr.pdf";
                var pdfResult = GetPdf(irs943, pdfVersion);

                return new FileResponse(() => pdfResult, "application/pdf", pdfName, forceDownload);
            };
            Post["/IRS943A"] = _ =>
            {
                IRS943Model model = this.Bind<IRS943Model>();
                // The return is looked up by Id, unlike /form, which uses company and year.
                IRS943 irs943 = Bus.Query<IRS943>(new IRS943Query
                {
                    IRS943Id = model.Id
                });

                IRS943AFormModel irs943AModel;

                // With no stored return, the A schedule is built from the company's data and
                // attached to an unsaved entity mapped from the request.
                if (irs943 == null)
                {
                    irs943 = this.Map<IRS943>(model);
                    IRS943AForm irs943A = CalculateAnnualReport_943.ReturnIRS943A(model.CompanyId);
                    irs943.IRS943A = this.Map<IRS943AForm>(irs943A);
                }
                else if (!irs943.Submitted)
                {
                    // An unsubmitted return gets its schedule computed when it has none or when
                    // the request sets ForceRecalc; otherwise the stored schedule is returned
                    // unchanged. A submitted return is never recalculated here.
                    if (irs943.IRS943A == null)
                    {
                        IRS943AForm irs943A = CalculateAnnualReport_943.ReturnIRS943A(model.CompanyId);
                        irs943.IRS943A = this.Map<IRS943AForm>(irs943A);
                    }
                    else if (model.IRS943A.ForceRecalc)
                    {
                        IRS943AForm irs943A = CalculateAnnualReport_943.ReturnIRS943A(model.CompanyId);
                        irs943.IRS943A = this.Map<IRS943AForm>(irs943A);
                    }
                }

                // In case the irs943Id exists, but the 943a has not, we need to initialize it here
                if (irs943.IRS943A == null)
                {
                    // Initialize gives an empty schedule for the model's year, and it is locked
                    // when the stored return is submitted.
                    irs943.IRS943A = IRS943AForm.Initialize(model.Year);
                    irs943.IRS943A.IsLocked = irs943.Submitted;
                }

                irs943AModel = this.Map<IRS943AFormModel>(irs943.IRS943A);

                return Response.AsJson(this.Map<IRS943AFormResultModel>(this.Map<IRS943AFormResultModel>(irs943AModel)));
            };
            // Unlike POST /, this route sends the save command whatever the stored return's
            // Submitted state is, then echoes the request model.
            Put["/IRS943A"] = _ =>
            {
                IRS943Model model = this.Bind<IRS943Model>();
                IRS943 irs943 = this.Map<IRS943>(model);

                if (irs943 == null)
                {
                    return Response.BadRequestAsJson("IRS943IRS943A not found.");
                }

                Bus.Send(new IRS943AnnualReturnSaveCommand
                {
                    IRS943 = irs943
                });

                return Response.AsJson(this.Map<IRS943ResultModel>(model));
            };
            Get["/pdfForm943A/{languageid}"] = o =>
            {
                string id = Request.Query["id"];
                bool forceDownload = Request.Query["forceDownload"];
                // The return is looked up by the id query value, and the A schedule is rendered
                // under the same 943EN_{EIN}_{Year}.pdf name pattern as the main form.
                IRS943 irs943 = Bus.Query<IRS943>(new IRS943Query
                {
                    IRS943Id = id
                });
                if (irs943.Form.MonthlyTaxLiability == null)
                    irs943.Form.MonthlyTaxLiability = new MonthlyTaxLiability();

                string pdfName = $"943EN_{irs943.CompanyInformation.EIN}_{irs943.Year}.pdf";
                string pdfPath = o.languageid == "1" ? @"\Pdf\943en_a.pdf" : @"\Pdf\943pr_a.pdf";
                var pdfResult = Get943APdf(irs943, pdfPath);

                return new FileResponse(() => pdfResult, "application/pdf", pdfName, forceDownload);
            };
            // Recomputes only the monthly tax liability from the posted model and returns it;
            // nothing is read from or written to storage.
            Post["/calculateTotalYear"] = _ =>
            {
                IRS943Model model = this.Bind<IRS943Model>();
                CalculateAnnualReport_943 calc = new CalculateAnnualReport_943();
                model.Form.MonthlyTaxLiability = calc.CalculateMonthlyTaxLiabilityModel(model);

                return Response.AsJson(this.Map<IRS943ResultModel>(model));
            };
            // Recalculates a posted A schedule model in memory and returns it without saving.
            Post["/calcIRS943A"] = _ =>
            {
                var model = this.Bind<IRS943AFormModel>();
                CalculateAnnualReport_943 calc = new CalculateAnnualReport_943();
                model = calc.CalculateIRS943AFormModel(model);
                return Response.AsJson(this.Map<IRS943AFormResultModel>(model));
            };
            // Builds a fresh A schedule from company data after confirming the company exists; the
            // result is returned but not saved.
            Get["/recalcIRS943A"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                Company company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });
                if (company == null)
                    return Response.BadRequestAsJson("Company not found.");

                // The schedule is built with the Id of the found company record, not the raw query
                // value.
                return Response.AsJson(this.Map<IRS943AFormResultModel>(this.Map<IRS943AFormModel>(GetNewIRS943A(company.Id))));

            };
        }
        /// <summary>
        /// Fills the main form by loading the preparer and watermark flag, setting the depositor
        /// checkboxes when taxes reach the threshold, and rendering the template found under the
        /// assembly folder.
        /// </summary>
        private MemoryStream GetPdf(IRS943 irs943, string pdfPath)
        {
            var shouldShowWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });

            // A preparer that is missing or not found falls back to an empty Preparer.
            Preparer preparer = Bus.Query<Preparer>(new PreparerQuery
            {
                Id = irs943.CompanyInformation.PreparerId
            }) ?? new Preparer();
            IRS943Pdf pdfModel = new IRS943Pdf
            {
                TaxReturn = irs943,
                Preparer = preparer,
                HasWatermark = shouldShowWatermark
            };

            // Depositor type is flagged only when taxes after adjustments are 2500 or more; for
            // example, 2499.99 leaves both flags at their defaults. Each flag also needs the IRS
            // department info, a non-null monthly liability with a total of zero or more, and the
            // matching TypeOfDepositorId.
            if (irs943.Form.TotalTaxesAfterAdjustments >= 2500m)
            {
                pdfModel.IsMonthlyScheduleDepositors = irs943.CompanyInformation.QuarterIRSDepartment != null &&
                    irs943.Form.MonthlyTaxLiability != null &&
                    irs943.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int)TypeOfDepositor.Monthly &&
                    irs943.Form.MonthlyTaxLiability.Total >= 0;

                pdfModel.IsSemiweeklyScheduleDepositors = irs943.CompanyInformation.QuarterIRSDepartment != null &&
                    irs943.Form.MonthlyTaxLiability != null &&
                    irs943.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId == (int)TypeOfDepositor.SemiWeekly &&
                    irs943.Form.MonthlyTaxLiability.Total >= 0;
            }

            // The preparer passed to the mapping is the matching active preparer, or null when
            // none matches, and it replaces the value set above.
            pdfModel.Preparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x => x.Id == irs943.CompanyInformation.PreparerId);

            // pdfPath starts with a backslash and is appended directly to the assembly directory.
            var pdf = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + pdfPath, IRS943PdfMapping.GetMaps(pdfModel), true, false);
            return new MemoryStream(pdf.PdfData);

        }

        /// <summary>
        /// Renders the A schedule from the stored return with only the watermark flag added; no
        /// preparer or depositor data is used.
        /// </summary>
        private MemoryStream Get943APdf(IRS943 irs943, string pdfPath)
        {
            bool shouldShowWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });

            IRS943_APdf pdfModel = new IRS943_APdf
            {
                TaxReturn = irs943,
                HasWatermark = shouldShowWatermark
            };

            var pdf = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + pdfPath, IRS943APdfMapping.GetMaps(pdfModel), true, false);
            return new MemoryStream(pdf.PdfData);
        }
        /// <summary>
        /// Returns true on the first difference found in the postal address fields or, when the
        /// company has quarterly IRS department data, in its filing flags, final deposit date or
        /// depositor type. HasDifferentCompanyInformation on the model is set to false only on the
        /// no-difference path; a true result leaves it as it was.
        /// </summary>
        public bool HasDifferentCompanyInformation(Company defaultCompany, IRS943CompanyInfoModel companyModel)
        {
            Address defaultAddress = defaultCompany.PostalAddress;
            AddressModel addressModel = companyModel.PostalAddress;
            // An address field counts as changed only when both sides are non-null and differ
            // after trimming, so a null on either side never registers a change.
            if (defaultAddress.Street != null && addressModel.Street != null &&
                defaultAddress.Street.Trim() != addressModel.Street.Trim())
            {
                return true;
            }
            if (defaultAddress.Urbanization != null && addressModel.Urbanization != null &&
                    defaultAddress.Urbanization.Trim() != addressModel.Urbanization.Trim())
            {
                return true;
            }
            if (defaultAddress.City != null && addressModel.City != null &&
                defaultAddress.City.Trim() != addressModel.City.Trim())
            {
                return true;
            }
            if (defaultAddress.State != null && addressModel.State != null &&
                defaultAddress.State.Trim() != addressModel.State.Trim())
            {
                return true;
            }
            if (defaultAddress.Zip != null && addressModel.Zip != null &&
                defaultAddress.Zip.Trim() != addressModel.Zip.Trim())
            {
                return true;
            }

            if (defaultCompany.QuarterlyInformation != null && defaultCompany.QuarterlyInformation.IRSDepartment != null)
            {
                var defaultIrsDepartment = defaultCompany.QuarterlyInformation.IRSDepartment;
                var compIrsDepartment = companyModel.QuarterIRSDepartment;

                if (defaultIrsDepartment.HasFiledForm8655 != compIrsDepartment.HasFiledForm8655)
                {
                    return true;
                }
                if (defaultIrsDepartment.IsFinalReturn != compIrsDepartment.IsFinalReturn)
                {
                    return true;
                }
                if (defaultIrsDepartment.IsSeasonal != compIrsDepartment.IsSeasonal)
                {
                    return true;
                }
                if (defaultIrsDepartment.FinalDepositDate != null)
                {
                    // The stored date is formatted as yyyy-MM-dd and compared as a string, so it
                    // only matches a model value written in that same format.
                    if (defaultIrsDepartment.FinalDepositDate.Value.ToString("yyyy-MM-dd") != compIrsDepartment.FinalDepositDate)
                    {
                        return true;
                    }
                }
                // A null stored depositor type is never treated as a difference.
                if (defaultIrsDepartment.TypeOfDepositorId != null)
                {
                    if (defaultIrsDepartment.TypeOfDepositorId != compIrsDepartment.TypeOfDepositorId)
                    {
                        return true;
                    }
                }
            }
            companyModel.HasDifferentCompanyInformation = false;
            return false;
        }

        /// <summary>
        /// Uses the same trimmed, both-non-null comparison over the five postal fields, then checks
        /// the country when the model marks the address as foreign. Like
        /// HasDifferentCompanyInformation, it clears HasDifferentCompanyInformation only when no
        /// change is found.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, IRS943CompanyInfoModel companyModel)
        {
            Address defaultAddress = defaultCompany.PostalAddress;
            AddressModel addressModel = companyModel.PostalAddress;
            if (defaultAddress.Street != null && addressModel.Street != null &&
                defaultAddress.Street.Trim() != addressModel.Street.Trim())
            {
                return true;
            }
            if (defaultAddress.Urbanization != null && addressModel.Urbanization != null &&
                    defaultAddress.Urbanization.Trim() != addressModel.Urbanization.Trim())
            {
                return true;
            }
            if (defaultAddress.City != null && addressModel.City != null &&
                defaultAddress.City.Trim() != addressModel.City.Trim())
            {
                return true;
            }
            if (defaultAddress.State != null && addressModel.State != null &&
                defaultAddress.State.Trim() != addressModel.State.Trim())
            {
                return true;
            }
            if (defaultAddress.Zip != null && addressModel.Zip != null &&
                defaultAddress.Zip.Trim() != addressModel.Zip.Trim())
            {
                return true;
            }
            // A null stored country counts as empty; for example, a null stored country and a
            // model country of " " both trim to empty, so they give no change.
            var defaultCountry = defaultAddress.Country == null ? string.Empty : defaultAddress.Country;
            if (addressModel.IsForeign && defaultCountry.Trim() != (addressModel.Country ?? string.Empty).Trim())
            {
                return true;
            }

            companyModel.HasDifferentCompanyInformation = false;
            return false;
        }
        /// <summary>
        /// The legal name is compared first, and a trimmed difference returns true. A null name on
        /// either side returns false without checking the commercial name, which is compared only
        /// when both values are non-null.
        /// </summary>
        public bool HasCompanyNameChange(Company defaultCompany, IRS943CompanyInfoModel companyModel)
        {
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
        /// Builds an A schedule from the company's data through the static ReturnIRS943A;
        /// /recalcIRS943A uses it.
        /// </summary>
        private IRS943AForm GetNewIRS943A(string companyId)
        {
            return CalculateAnnualReport_943.ReturnIRS943A(companyId);
        }
    }
}
