/*
 * Serves HTTP routes for an annual 944 return, under a base path taken from RoutesConfig: license
 * status, loading a return with company data, blank or filled PDFs, and saving or recalculating
 * the form. Most routes bind an IRS944Model and query the saved IRS944 entity through Bus. They
 * compute Part1 or Part2 with CalculateAnnualReport_944 and convert between entity and models with
 * this.Map. Some routes persist by sending IRS944AnnualReturnSaveCommand. HasCompanyNameChange and
 * HasAddressChange compare the stored Company against the form's company section to set its change
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.Extensions;
using Nancy.ModelBinding;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using RalmeVia.Config;
using RalmeVia.Licensing;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay16.CQRS.Commands;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Infrastructure.Calculations;
using RalmeVia.Module.PRPay16.Infrastructure.Extensions;
using RalmeVia.Module.PRPay16.Models;

namespace RalmeVia.Module.PRPay16.Modules.Api
{
    public class IRS944Module : NancyModule
    {
        public IRS944Module()
            : base(RoutesConfig.Instance.ApiIRS944)
        {
            Get["/license"] = o =>
            {
                return Response.AsJson(new { LicenseStatus = Bus.Execute(new LicenseStatusSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }).ToString() });
            };

            // Loads the return for the current application year, with companyId read from the
            // captured route parameters.
            Get["/info"] = o =>
            {
                var year = Bus.Query(new ApplicationQuery());
                var query = new IRS944Query
                {
                    CompanyId = o.companyId,
                    Year = Int32.Parse(year.Year),
                };
                var tax944 = Bus.Query(query);

                var companyQuery = new CompanyQuery
                {
                    CompanyId = o.companyId
                };
                var company = Bus.Query(companyQuery);

                // When no return is saved, the mapping yields null and a fresh model is built
                // holding only the company data.
                var result = this.Map<IRS944Model>(tax944) ?? new IRS944Model { CompanyInformation = this.Map<IRS944CompanyInfoModel>(company) };

                var preparerList = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

                // Builds a range label from the previous and current year; if ToNumericId turns
                // "2016" into 2016, the label is "2015 - 2016".
                result.FiscalYear = $"{year.Year.ToNumericId() - 1}{" - "}{year.Year}";
                result.Year = Int32.Parse(year.Year);
                // HasAddressChange can reset HasDifferentCompanyInformation to false, so the
                // combined flag must be assigned after both checks, as the next lines do.
                result.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, result.CompanyInformation);
                result.CompanyInformation.AddressChange = HasAddressChange(company, result.CompanyInformation);
                result.CompanyInformation.HasDifferentCompanyInformation = result.CompanyInformation.CompanyNameChange || result.CompanyInformation.AddressChange;
                result.CompanyInformation.Preparers = preparerList;
                result.CompanyInformation.EIN = company.EIN;

                return Response.AsJson(result);
            };

            Get["/pdf/{languageid}"] = o =>
            {
                // A languageid of "1" selects the English template; any other value selects the
                // other template.
                var pdfVersion = o.languageid == "1" ? "944en.pdf" : "944pr.pdf";
                var pdfBlank = o.languageid == "1" ? "IRS944EN_blank.pdf" : "IRS944PR_blank.pdf";
                var forceDownload = (bool)Request.Query["forceDownload"];

                var shouldShowWatermarks = Bus.Execute(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                // With watermarks, the template is run through the PDF generator with the
                // watermark mapping. Without them, the raw template bytes are streamed, read
                // lazily when the response is written.
                if (shouldShowWatermarks)
                {
                    var wmeTax944 = new PdfMappings.Entities.WatermarkEmptyPdf { HasWatermark = true };
                    var wmePdf = PdfEngine.Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}", PdfMappings.WatermarkEmptyPdfMapping.GetMaps(wmeTax944));
                    var wmeTax944Pdf = new System.IO.MemoryStream(wmePdf.PdfData);
                    return new FileResponse(() => wmeTax944Pdf, "application/pdf", $"\\Pdf\\{pdfVersion}", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new System.IO.MemoryStream(System.IO.File.ReadAllBytes(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}")), "application/pdf", pdfBlank, forceDownload);
                }
            };

            Post["/form"] = o =>
            {
                var model = this.Bind<IRS944Model>();
                var mapper = new CalculateAnnualReport_944();
                var savedTax = Bus.Query(new IRS944Query { CompanyId = model.CompanyId, Year = model.Year });

                // A return that was never saved has no stored Part1 to keep, so Part1 is forced to
                // recalculate.
                if (savedTax == null)
                {
                    model.RecalculatePart1 = true;
                }

                // Part1 is computed before branching so that both the new-return and
                // existing-return paths return the same computed values.
                var part1 = mapper.ReturnPart1(model);

                if (savedTax == null)
                {
                    // The new return is assembled in memory and returned as a result model; this
                    // route sends no save command.
                    savedTax = new IRS944
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<IRS944CompanyInfo>(model.CompanyInformation),
                        Year = model.Year,
                        Part1 = part1,
                        IsFinalReturn = model.IsFinalReturn,
                        Submitted = model.Submitted
                    };

                    var part2 = mapper.ReturnPart2(model);
                    savedTax.Part2 = this.Map<IRS944Part2>(part2);

                    model = this.Map<IRS944Model>(savedTax);
                    return Response.AsJson(this.Map<IRS944ResultModel>(model));
                }

                // Company data and Part2 are refreshed only for unsubmitted returns; submitted
                // ones keep their stored values.
                if (!savedTax.Submitted)
                {
                    var applyToNextReturnOrReimburse = savedTax.Part1.ApplyToNextReturnOrReimburse;
                    savedTax.Part1.ApplyToNextReturnOrReimburse = applyToNextReturnOrReimburse;

                    savedTax.CompanyInformation = this.Map<IRS944CompanyInfo>(model.CompanyInformation);

                    if (savedTax.Part2 != null)
                    {
                        // Total 2400 sets IsLessThan2500 true and Is2500OrMore false; a total of
                        // exactly 2500 sets the reverse.
                        savedTax.Part2.IsLessThan2500 = savedTax.Part2.Total < 2500;
                        savedTax.Part2.Is2500OrMore = !savedTax.Part2.IsLessThan2500;
                    }

                    if (savedTax.Part2 == null)
                    {
                        var part2 = mapper.ReturnPart2(model);
                        savedTax.Part2 = this.Map<IRS944Part2>(part2);
                    }
                    else if (model.Part2.ForceRecalc)
                    {
                        var part2 = mapper.ReturnPart2(model);
                        savedTax.Part2 = this.Map<IRS944Part2>(part2);
                    }
                }

                // These two flags come from the request whether or not the return was already
                // submitted.
                savedTax.IsFinalReturn = model.IsFinalReturn;
                savedTax.Submitted = model.Submitted;

                model = this.Map<IRS944Model>(savedTax);
                // The response carries the freshly computed Part1, overriding whatever Part1 the
                // saved entity held.
                model.Part1 = this.Map<IRS944Part1Model>(part1);

                return Response.AsJson(this.Map<IRS944ResultModel>(model));
            };

            Post["/"] = o =>
            {
                var model = this.Bind<IRS944Model>();
                // The entity is mapped from the request first; its Id decides whether this is a
                // new return or an update.
                var tax = this.Map<IRS944>(model);
                var company = Bus.Query(new CompanyQuery { CompanyId = Convert.ToInt64(model.CompanyId) });
                model.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, model.CompanyInformation);
                model.CompanyInformation.AddressChange = HasAddressChange(company, model.CompanyInformation);
                // A null Id or "0" marks a return not yet stored.
                if (tax.Id == null || tax.Id == "0")
                {
                    // Takes the Id of the first active preparer flagged as default, or the type's
                    // default value when none is flagged.
                    var preparerId = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).Where(x => x.IsDefaultPreparer).Select(a => a.Id).FirstOrDefault();

                    tax = new IRS944
                    {
                        CompanyId = model.CompanyId,
                        CompanyInformation = this.Map<IRS944CompanyInfo>(model.CompanyInformation),
                        Year = model.Year,
                        Part1 = this.Map<IRS944Part1>(model.Part1),
                        Part2 = this.Map<IRS944Part2>(model.Part2),
                        IsFinalReturn = model.IsFinalReturn,
                        Submitted = model.Submitted
                    };

                    // A preparer chosen by the client is kept; only a null PreparerId falls back
                    // to the default preparer.
                    tax.CompanyInformation.PreparerId = tax.CompanyInformation.PreparerId == null ? preparerId : tax.CompanyInformation.PreparerId;

                    Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = tax });
                    var result = this.Map<IRS944Model>(tax);

                    result.CompanyInformation.CompanyNameChange = HasCompanyNameChange(company, result.CompanyInformation);
                    result.CompanyInformation.AddressChange = HasAddressChange(company, result.CompanyInformation);
                    return Response.AsJson(this.Map<IRS944ResultModel>(result));
                }

                // The Submitted value here comes from the request model, so a request marked
                // submitted is not saved.
                if (!tax.Submitted)
                {
                    Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = this.Map<IRS944>(model) });
                }

                // The returned model carries the name and address flags computed above against the
                // stored company.
                return Response.AsJson(this.Map<IRS944ResultModel>(model));
            };

            Post["/Part2"] = o =>
            {
                var model = this.Bind<IRS944Model>();
                var query = new IRS944Query
                {
                    CompanyId = model.CompanyId,
                    Year = model.Year
                };
                var dbValues = Bus.Query(query);
                var mapper = new CalculateAnnualReport_944();

                // With nothing saved yet, the entity is built from the request and Part2 is always
                // calculated.
                if (dbValues == null)
                {
                    dbValues = this.Map<IRS944>(model);
                    var part2 = mapper.ReturnPart2(model);
                    dbValues.Part2 = this.Map<IRS944Part2>(part2);
                }
                else if (!dbValues.Submitted)
                {
                    if (dbValues.Part2 == null)
                    {
                        var part2 = mapper.ReturnPart2(model);
                        dbValues.Part2 = this.Map<IRS944Part2>(part2);
                    }
                    else if (model.Part2.ForceRecalc)
                    {
                        var part2 = mapper.ReturnPart2(model);
                        dbValues.Part2 = this.Map<IRS944Part2>(part2);
                    }
                }

                // Guarantees a non-null Part2 before saving, for example for a submitted return
                // stored without one.
                if (dbValues.Part2 == null)
                {
                    dbValues.Part2 = new IRS944Part2();
                }

                // The entity is saved in every branch, including when the return was already
                // submitted.
                Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = dbValues });
                return Response.AsJson(this.Map<IRS944ResultModel>(this.Map<IRS944Model>(dbValues)));
            };

            Put["/Part2"] = o =>
            {
                var model = this.Bind<IRS944Model>();
                var irs944 = this.Map<IRS944>(model);

                // A null mapping result is answered with 400 Bad Request instead of sending a save
                // command.
                if (irs944 == null) return Response.BadRequestAsJson("IRS944Part2 not found.");
                Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = irs944 });

                return Response.AsJson(this.Map<IRS944ResultModel>(model));
            };

            Get["/pdfForm/{languageid}/{id}"] = o =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];
                // The return is looked up by companyId from the route and the current application
                // year, not by the id segment.
                var year = Bus.Query(new ApplicationQuery());
                var query = new IRS944Query
                {
                    CompanyId = o.companyId,
                    Year = Int32.Parse(year.Year),
                };
                var model = Bus.Query(query);

                // The download name combines the saved EIN and year.
                var fileName = $"944EN_{model.CompanyInformation.EIN}_{model.Year}.pdf";
                var pdfPath = $"\\Pdf\\{(o.languageid == "1" ? "944en.pdf" : "944pr.pdf")}";

                var memStream = GetPdf(model, pdfPath);
                return new FileResponse(() => memStream, "application/pdf", fileName, forceDownload);
            };

            // Calculates Part1 from the posted values without reading or saving any stored return.
            Post["/calcPart1"] = o =>
            {
                var model = this.Bind<IRS944Model>();

                var mapper = new CalculateAnnualReport_944();
                var part1 = mapper.ReturnPart1(model);
                model.Part1 = this.Map<IRS944Part1Model>(part1);

                // Status 203 marks the body as computed values that were not persisted.
                return Response.AsJson(this.Map<IRS944ResultModel>(model), HttpStatusCode.NonAuthoritativeInformation);
            };


            // Same as calcPart1, but recalculates Part2 only, again without persisting.
            Post["/recalculePart2"] = o =>
            {
                var model = this.Bind<IRS944Model>();

                var mapper = new CalculateAnnualReport_944();
                var part2 = mapper.ReturnPart2(model);
                model.Part2 = this.Map<IRS944Part2Model>(part2);

                return Response.AsJson(this.Map<IRS944ResultModel>(model), HttpStatusCode.NonAuthoritativeInformation);
            };
        }

        /// <summary>
        /// Fills the chosen template from the saved return, applying the watermark flag and the
        /// matching preparer, and returns the generated bytes as a stream.
        /// </summary>
        private System.IO.MemoryStream GetPdf(IRS944 irs944, string pdfPath)
        {
            var shouldShowWatermarks = Bus.Execute(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            // Part2 is printed only when Part1 exists with TotalTaxesAfterAdjustments of at least
            // 2500 and Part2 exists with Total of at least 2500. For example, 3000 and 2600
            // include it, while 3000 and 2400 do not.
            var includePart2 = irs944.Part1 != null && (irs944.Part1.TotalTaxesAfterAdjustments >= 2500 && irs944.Part2 != null && irs944.Part2.Total >= 2500);

            var idModel = new PdfMappings.Entities.IRS944Pdf { TaxReturn = irs944, HasWatermark = shouldShowWatermarks, IncludePart2 = includePart2 };

            // Matches the return's PreparerId against active preparers; no match leaves Preparer
            // null.
            idModel.Preparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x => x.Id == irs944.CompanyInformation.PreparerId);

            // Template paths are resolved relative to the directory of this module's assembly.
            var pdf = PdfEngine.Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + pdfPath, PdfMappings.IRS944PdfMapping.GetMaps(idModel));
            return new System.IO.MemoryStream(pdf.PdfData);
        }

        /// <summary>
        /// Compares each address field after trimming, returning true at the first difference. A
        /// field that is null on either side counts as unchanged, so "Main St " and "Main St"
        /// match.
        /// </summary>
        public bool HasAddressChange(Company defaultCompany, IRS944CompanyInfoModel companyModel)
        {
            var defaultPostalAddress = defaultCompany.PostalAddress;
            var modelPostalAddress = companyModel.PostalAddress;

            if (defaultPostalAddress.Street != null && modelPostalAddress.Street != null && defaultPostalAddress.Street.Trim() != modelPostalAddress.Street.Trim())
            {
                return true;
            }

            if (defaultPostalAddress.Urbanization != null && modelPostalAddress.Urbanization != null && defaultPostalAddress.Urbanization.Trim() != modelPostalAddress.Urbanization.Trim())
            {
                return true;
            }

            if (defaultPostalAddress.City != null && modelPostalAddress.City != null && defaultPostalAddress.City.Trim() != modelPostalAddress.City.Trim())
            {
                return true;
            }

            if (defaultPostalAddress.State != null && modelPostalAddress.State != null && defaultPostalAddress.State.Trim() != modelPostalAddress.State.Trim())
            {
                return true;
            }

            if (defaultPostalAddress.Zip != null && modelPostalAddress.Zip != null && defaultPostalAddress.Zip.Trim() != modelPostalAddress.Zip.Trim())
            {
                return true;
            }

            // A null stored country counts as empty. The model's Country is compared only when the
            // address is foreign and must then be non-null.
            var defaultCountry = defaultPostalAddress.Country ?? string.Empty;

            if (modelPostalAddress.IsForeign && defaultCountry.Trim() != modelPostalAddress.Country.Trim())
            {
                return true;
            }


            // Clears the combined flag on the passed model only when nothing differs; a true
            // result leaves the flag as the caller set it.
            companyModel.HasDifferentCompanyInformation = false;
            return false;
        }

        /// <summary>
        /// Checks Name first, then CommercialName, both trimmed. A null name on either side returns
        /// false at once, so commercial names are never compared in that case.
        /// </summary>
        public bool HasCompanyNameChange(Company defaultCompany, IRS944CompanyInfoModel companyModel)
        {
            if (defaultCompany.Name == null || companyModel.CompanyName == null)
            {
                return false;
            }

            if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim())
            {
                return true;
            }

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
    }
}
