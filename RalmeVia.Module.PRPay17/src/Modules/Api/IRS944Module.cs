/*
 * A Nancy module that serves the annual 944 return over HTTP. It reports license status, loads a
 * return for display, builds blank or filled PDFs, saves returns and runs Part 1 and Part 2
 * calculations without saving. Most handlers follow one path: bind an IRS944Model from the
 * request, query the stored IRS944 by company and year through Bus, run CalculateAnnualReport_944,
 * convert between entity and model with Map, and optionally send IRS944AnnualReturnSaveCommand.
 * The class keeps no fields of its own. State lives behind Bus, and the submitted return's
 * Submitted flag decides whether stored data may still be changed. HasCompanyNameChange and
 * HasAddressChange compare a company record with the company details on the return.
 */
using System.IO;
using NLog;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Data.Reporting;
using RalmeVia.Licensing;
using RalmeVia.Licensing.CQRS.Commands;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Licensing.Data.Types;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enum;
using RalmeVia.Module.PRPay17.Infrastructure;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.Validators.IRS944;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using PdfEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using Application = RalmeVia.Module.PRPay17.Data.Entities.Application;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Nancy;
    using global::Nancy.ModelBinding;
    using global::Nancy.Validation;

    /// <summary>
    /// Every route below is relative to the base path taken from RoutesConfig.Instance.ApiIRS944,
    /// and all of them are registered in the constructor.
    /// </summary>
    public class IRS944Module : NancyModule
    {
        public IRS944Module()
            : base(RoutesConfig.Instance.ApiIRS944)
        {
            // Runs the license saga for the current module's name and returns the status's string
            // form wrapped as { value }.
            Get["/license"] = _ =>
                                  {
                                      var licenseStatus = Bus.Execute<LicenseStatus>(
                                          new LicenseStatusSaga
                                              {
                                                  Application = ModuleConfig.GetModuleConfigCurrent().Name
                                              });

                                      return Response.AsJson(new { value = licenseStatus.ToString() });
                                  };


            // Builds the model the form screen shows. It starts from the stored return for the
            // application year, or from the company record when there is none, then refreshes
            // derived fields.
            Get["/info"] = _ =>
            {
                // A missing companyId query value becomes a null string, which is passed on to
                // both queries as is.
                var companyId = (string)Request.Query["companyId"];
                // The application entity supplies the working year as a string; int.Parse throws
                // if it is not numeric.
                var pencil = Bus.Query<Application>(new ApplicationQuery());

                var irs944 = Bus.Query<IRS944>(new IRS944Query
                {
                    CompanyId = companyId,
                    Year = int.Parse(pencil.Year)
                });
                var defaultCompany = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = companyId });

                var returnSource = this.Map<RalmeVia.Module.PRPay17.Models.IRS944Model>(irs944);
                // When mapping gives null, as checked here, the fresh model carries only company
                // information mapped from the company record.
                if (returnSource == null)
                {
                    returnSource = new IRS944Model
                    {
                        CompanyInformation = this.Map<IRS944CompanyInfoModel>(defaultCompany)
                    };
                }

                var taxReturn = returnSource;
                var preparers = Bus.Query<List<Data.Entities.Preparer>>(new PreparerActiveListQuery());

                // Builds the label as the numeric id of Year minus one, " - ", then Year. If
                // "2017" converts to 2017, the label is "2016 - 2017".
                taxReturn.FiscalYear = string.Format("{0}{1}{2}", pencil.Year.ToNumericId() - 1, " - ", pencil.Year);
                taxReturn.Year = int.Parse(pencil.Year);
                // The change flags are recomputed against the current company record on every
                // load. HasAddressChange may reset HasDifferentCompanyInformation to false, so the
                // assignment two lines down must stay after it.
                taxReturn.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(defaultCompany, taxReturn.CompanyInformation);
                taxReturn.CompanyInformation.AddressChange = this.HasAddressChange(defaultCompany, taxReturn.CompanyInformation);
                taxReturn.CompanyInformation.HasDifferentCompanyInformation = taxReturn.CompanyInformation.CompanyNameChange || taxReturn.CompanyInformation.AddressChange;
                // Preparers and EIN always come from current data, replacing whatever the stored
                // return held. defaultCompany must exist because it is dereferenced here and in
                // both comparison helpers.
                taxReturn.CompanyInformation.Preparers = preparers;
                taxReturn.CompanyInformation.EIN = defaultCompany.EIN;

                return Response.AsJson(taxReturn);
            };

            Get["/pdf/{languageid}"] = o =>
                                       {
                                           // A languageid of "1" picks the English template and
                                           // any other value picks the other one; the blank
                                           // download name follows the same rule.
                                           var pdfVersion = o.languageid == "1" ? "944en.pdf" : "944pr.pdf";
                                           var pdfBlankFileName = o.languageid == "1" ? "IRS944EN_blank.pdf" : "IRS944PR_blank.pdf";

                                           // The dynamic query value is converted to bool here.
                                           bool forceDownload = Request.Query["forceDownload"];
                                           
                                           var showWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                                           // With watermarks on, the template is filled with the
                                           // watermark-only mapping instead of being served as is.
                                           if (showWatermarks)
                                           {
                                               var watermarkPdf = new WatermarkEmptyPdf
                                                                      {
                                                                          HasWatermark = true
                                                                      };

                                               // The template path is the assembly's directory plus
                                               // a backslash-separated Pdf subfolder path.
                                               var gen = Generator.Generate(
                                                   Path.GetDirectoryName(GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", pdfVersion), 
                                                   WatermarkEmptyPdfMapping.GetMaps(watermarkPdf), true, false);
                                               // The generated bytes are wrapped once, and the
                                               // response delegate hands back this same stream.
                                               var stream = new MemoryStream(gen.PdfData);
                                               return new FileResponse(() => stream, "application/pdf", string.Format("\\Pdf\\{0}", pdfVersion), forceDownload);
                                           }

                                           // Without watermarks, the template bytes are read from
                                           // disk when the response asks for the stream.
                                           return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + string.Format("\\Pdf\\{0}", pdfVersion))), "application/pdf", pdfBlankFileName, forceDownload);
                                       };


            /// <summary>
            /// Updates Part1 and adds Part2 only on empty data.
            /// </summary>
            Post["/form"] = _ =>
                                 {
                                     // Part 1 is always computed from the posted model, whether or
                                     // not a return is stored, and this handler never sends a save
                                     // command.
                                     var irs944Model = this.Bind<IRS944Model>(); 
                                     var irs944 = Bus.Query<IRS944>(new IRS944Query
                                     {
                                         CompanyId = irs944Model.CompanyId,
                                         Year = irs944Model.Year
                                     });

                                     if (irs944 == null)
                                     {
                                         // With no stored return, the calculator is told to
                                         // recalculate Part 1 before the call below.
                                         irs944Model.RecalculatePart1 = true;
                                     }

                                     var returnCalculator = new CalculateAnnualReport_944();
                                     var part1 = returnCalculator.ReturnPart1(irs944Model);

                                     if (irs944 == null)
                                     {
                                         // New return: an entity is built from the request with
                                         // both parts computed, then mapped back so the response
                                         // shows the computed Part 2; it is not saved on this
                                         // path.
                                         irs944 = new IRS944
                                         {
                                             CompanyId = irs944Model.CompanyId,
                                             CompanyInformation = this.Map<IRS944CompanyInfo>(irs944Model.CompanyInformation),
                                             Year = irs944Model.Year,
                                             Part1 = part1,
                                             IsFinalReturn = irs944Model.IsFinalReturn,
                                             Submitted = irs944Model.Submitted
                                         };
                                       
                                         var part2 = returnCalculator.ReturnPart2(irs944Model);
                                         irs944.Part2 = this.Map<IRS944Part2>(part2);
                                         irs944Model = this.Map<IRS944Model>(irs944);
                                         return Response.AsJson(this.Map<IRS944ResultModel>(irs944Model));
                                     }

                                     // Only an unsubmitted stored return takes the posted company
                                     // information and has Part 2 refreshed; a submitted one keeps
                                     // its stored data.
                                     if (!irs944.Submitted)
                                     {
                                         var currentRefund = irs944.Part1.ApplyToNextReturnOrReimburse;
                                         irs944.Part1.ApplyToNextReturnOrReimburse = currentRefund;
                                         irs944.CompanyInformation = this.Map<IRS944CompanyInfo>(irs944Model.CompanyInformation);                                         
                                         if (irs944.Part2 != null)
                                         {
                                             // A total below 2500 sets IsLessThan2500; for example
                                             // 2499.99 gives true and 2500 gives Is2500OrMore.
                                             // These flags are replaced if Part 2 is recomputed
                                             // below.
                                             irs944.Part2.IsLessThan2500 = irs944.Part2.Total < 2500;
                                             irs944.Part2.Is2500OrMore = !irs944.Part2.IsLessThan2500;
                                         }

                                         // A missing Part 2 is computed. An existing one is
                                         // recomputed only when the posted Part2.ForceRecalc is
                                         // set, which means the posted Part2 must not be null on
                                         // that path.
                                         if (irs944.Part2 == null)
                                         {
                                             var part2 = returnCalculator.ReturnPart2(irs944Model);
                                             irs944.Part2 = this.Map<IRS944Part2>(part2);
                                         }
                                         else
                                         if (irs944Model.Part2.ForceRecalc)
                                         {
                                             var part2 = returnCalculator.ReturnPart2(irs944Model);
                                             irs944.Part2 = this.Map<IRS944Part2>(part2);
                                         }
                                     }

                                     // The final-return and submitted flags are copied from the
                                     // request on every path that reaches here, submitted returns
                                     // included.
                                     irs944.IsFinalReturn = irs944Model.IsFinalReturn;
                                     irs944.Submitted = irs944Model.Submitted;

                                     irs944Model = this.Map<IRS944Model>(irs944);
                                     // The response's Part 1 is the freshly calculated one, not
                                     // the Part 1 stored on the return.
                                     irs944Model.Part1 = this.Map<IRS944Part1Model>(part1);

                                     return Response.AsJson(this.Map<IRS944ResultModel>(irs944Model));
                                 };


            Post["/"] = _ =>
                        {
                            // Saves a return, creating it when the posted Id is null or "0".
                            var irs944Model = this.Bind<IRS944Model>();
                            var irs944 = this.Map<IRS944>(irs944Model);

                            var defaultCompany = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = irs944Model.CompanyId });
                            // The change flags are set on the posted model, so an existing
                            // return's response echoes them.
                            irs944Model.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(defaultCompany, irs944Model.CompanyInformation);
                            irs944Model.CompanyInformation.AddressChange = this.HasAddressChange(defaultCompany, irs944Model.CompanyInformation);
                            irs944Model.CompanyInformation.HasDifferentCompanyInformation = irs944Model.CompanyInformation.CompanyNameChange || irs944Model.CompanyInformation.AddressChange;

                            if (irs944.Id == null || irs944.Id == "0")
                            {
                                // Takes the Id of the first active preparer marked as default, or
                                // the default value when none is marked.
                                var preparerId = (from m in Bus.Query<List<RalmeVia.Module.PRPay17.Data.Entities.Preparer>>(new PreparerActiveListQuery())
                                                  where m.IsDefaultPreparer
                                                  select m.Id).FirstOrDefault();
                                
                                irs944 = new IRS944
                                             {
                                                 CompanyId = irs944Model.CompanyId,
                                                 CompanyInformation = this.Map<IRS944CompanyInfo>(irs944Model.CompanyInformation),
                                                 Year = irs944Model.Year,
                                                 Part1 = this.Map<IRS944Part1>(irs944Model.Part1),
                                                 Part2 = this.Map<IRS944Part2>(irs944Model.Part2),
                                                 IsFinalReturn = irs944Model.IsFinalReturn,
                                                 Submitted = irs944Model.Submitted
                                             };

                                // A preparer already chosen in the request is kept; only an empty
                                // one falls back to the default preparer.
                                irs944.CompanyInformation.PreparerId = irs944.CompanyInformation.PreparerId ?? preparerId;

                                Bus.Send(new IRS944AnnualReturnSaveCommand
                                                 {
                                                     IRS944 = irs944
                                                 });

                                // The response is rebuilt from the saved entity with both change
                                // flags recomputed. HasDifferentCompanyInformation is whatever the
                                // mapping produced, and it may have been reset to false by
                                // HasAddressChange.
                                var returnSource = this.Map<IRS944Model>(irs944);
                                returnSource.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(defaultCompany, returnSource.CompanyInformation);
                                returnSource.CompanyInformation.AddressChange = this.HasAddressChange(defaultCompany, returnSource.CompanyInformation);

                                return Response.AsJson(this.Map<IRS944ResultModel>(returnSource));
                            }
                            
                            // An existing return is saved only while it is unsubmitted. In both
                            // cases the response echoes the posted model rather than the stored
                            // one.
                            if (!irs944.Submitted)
                            {
                                Bus.Send(new IRS944AnnualReturnSaveCommand
                                {
                                    IRS944 = this.Map<IRS944>(irs944Model)
                                });
                            }

                            return Response.AsJson(this.Map<IRS944ResultModel>(irs944Model));
                        };

  

            /// <summary>
            /// Only updates Part2.
            /// </summary>
            Post["/Part2"] = _ =>
                             {
                                 var irs944Model = this.Bind<IRS944Model>();

                                 // The stored return is looked up by the posted company and year.
                                 var irs944 = Bus.Query<IRS944>(new IRS944Query
                                 {
                                     CompanyId = irs944Model.CompanyId,
                                     Year = irs944Model.Year
                                 });

                                 var returnCalculator = new CalculateAnnualReport_944();

                                 // With no stored return, the entity comes from the posted model
                                 // and Part 2 is computed from it.
                                 if (irs944 == null)
                                 {
                                     irs944 = this.Map<IRS944>(irs944Model);
                                     var part2 = returnCalculator.ReturnPart2(irs944Model);
                                     irs944.Part2 = this.Map<IRS944Part2>(part2);
                                 }
                                 else if (!irs944.Submitted)
                                 {

                                     // As in the form handler, Part 2 is recomputed only when it
                                     // is missing or the posted Part2.ForceRecalc is set.
                                     if (irs944.Part2 == null)
                                     {
                                         var newPart2 = returnCalculator.ReturnPart2(irs944Model);
                                         irs944.Part2 = this.Map<IRS944Part2>(newPart2);
                                     }
                                     else if (irs944Model.Part2.ForceRecalc)
                                     {
                                         var newPart2 = returnCalculator.ReturnPart2(irs944Model);
                                         irs944.Part2 = this.Map<IRS944Part2>(newPart2);
                                     }
                                 }
                                
                                 // Whatever Part 2 the branches above produced is kept; a submitted
                                 // return keeps its stored one. A null Part 2 becomes an empty one,
                                 // and the result is saved.
                                 irs944.Part2 = irs944.Part2 ?? new IRS944Part2();
                                 
                                 // The save is sent on every path, so a submitted return is
                                 // written back with its stored data unchanged.
                                 Bus.Send(new IRS944AnnualReturnSaveCommand
                                              {
                                                  IRS944 = irs944
                                              });

                                 return Response.AsJson(
                                     this.Map<IRS944ResultModel>(this.Map<IRS944Model>(irs944)));
                             };


            Put["/Part2"] = _ =>
                            {
                                IRS944Model irs944Model = this.Bind<IRS944Model>();

                                // Returns 400 when the posted model maps to null. Otherwise the
                                // model is mapped again and saved with no Submitted check, and the
                                // posted model is echoed back.
                                if (this.Map<IRS944>(irs944Model) == null)
                                {
                                    return Response.BadRequestAsJson("IRS944Part2 not found.");
                                }

                                Bus.Send(new IRS944AnnualReturnSaveCommand
                                                 {
                                                    IRS944 = this.Map<IRS944>(irs944Model)
                                                 });

                                var model = this.Map<IRS944ResultModel>(irs944Model);

                                return Response.AsJson(model);
                            };

            // Builds the filled PDF of the stored return for the application year and the given
            // companyId.
            Get["/pdfForm/{languageid}"] = o =>
            {

                var companyId = (string)Request.Query["companyId"];
                bool forceDownload = Request.Query["forceDownload"];
                string languageId = o.languageid;
                var application = Bus.Query<Application>(new ApplicationQuery());

                var irs944 = Bus.Query<IRS944>(new IRS944Query
                {
                    CompanyId = companyId,
                    Year = int.Parse(application.Year)
                });

                if (irs944 == null)
                {
                    // With no stored return, answers 400 with the no-data message in the language
                    // given by languageid, which int.Parse requires to be numeric.
                    return Response.BadRequestAsJson(MessageHelper.NoData(int.Parse(languageId)));
                }

                // The download name always starts with 944EN, whatever the language; for example,
                // year 2017 gives "944EN_<EIN>_2017.pdf".
                string pdfFileName = string.Format("944EN_{0}_{1}.pdf", irs944.CompanyInformation.EIN, irs944.Year);

                // The path starts with a backslash because GetPdf appends it directly to the
                // assembly directory.
                string pdfPath = languageId == "1" ? @"\Pdf\944en.pdf" : @"\Pdf\944pr.pdf";
                MemoryStream pdfStream = GetPdf(irs944, pdfPath);


                return new FileResponse(() => pdfStream, "application/pdf", pdfFileName, forceDownload);
            };

            // Calculates Part 1 for the posted model only. Nothing is read or saved, and the
            // result is sent with status 203 (NonAuthoritativeInformation).
            Post["/calcPart1"] = _ =>
                                 {
                                     IRS944Model irs944Model = this.Bind<IRS944Model>();

                                     var returnCalculator = new CalculateAnnualReport_944();
                                     RalmeVia.Module.PRPay17.Data.Entities.IRS944Part1 part1 = returnCalculator.ReturnPart1(irs944Model);

                                     irs944Model.Part1 = this.Map<RalmeVia.Module.PRPay17.Models.IRS944Part1Model>(part1);

                                     return Response.AsJson(this.Map<IRS944ResultModel>(irs944Model), HttpStatusCode.NonAuthoritativeInformation);
                                 };


            // The Part 2 counterpart of calcPart1: it calculates from the posted model only, saves
            // nothing and also answers with 203.
            Post["/recalculePart2"] = _ =>
            {
                IRS944Model irs944Model = this.Bind<IRS944Model>();

                var returnCalculator = new CalculateAnnualReport_944();
                RalmeVia.Module.PRPay17.Data.Entities.IRS944Part2 part2 = returnCalculator.ReturnPart2(irs944Model);

                irs944Model.Part2 = this.Map<RalmeVia.Module.PRPay17.Models.IRS944Part2Model>(part2);

                return Response.AsJson(this.Map<IRS944ResultModel>(irs944Model), HttpStatusCode.NonAuthoritativeInformation);
            };
        }

        /// <summary>
        /// Fills the PDF template at the assembly directory plus pdfPath using the return's
        /// mapping. The watermark flag comes from the license saga, and the preparer is the active
        /// one whose Id matches the return's PreparerId, or null when none matches.
        /// </summary>
        private MemoryStream GetPdf(IRS944 irs944, string pdfPath)
        {

            var showWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
            var irs944Pdf = new IRS944Pdf { TaxReturn = irs944, HasWatermark = showWatermarks };
            irs944Pdf.Preparer = Bus.Query<List<Data.Entities.Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x=> x.Id == irs944.CompanyInformation.PreparerId);
            var gen = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + pdfPath, IRS944PdfMapping.GetMaps(irs944Pdf), true, false);
            MemoryStream pdfStream = new MemoryStream(gen.PdfData);
            return pdfStream;
        }
        
        /// <summary>
        /// Compares street, urbanization, city, state and zip after trimming, returning true at the
        /// first difference. A field null on either side is skipped, and the comparison is
        /// case-sensitive, so " Main St" equals "Main St" but "MAIN ST" does not. Both
        /// PostalAddress values must be non-null.
        /// </summary>
        public bool HasAddressChange(Data.Entities.Company defaultCompany, IRS944CompanyInfoModel companyModel)
        {
            var dc = defaultCompany.PostalAddress;
            var c = companyModel.PostalAddress;

            if (dc.Street != null && c.Street != null && dc.Street.Trim() != c.Street.Trim())
            {
                return true;
            }

            if (dc.Urbanization != null && c.Urbanization != null && dc.Urbanization.Trim() != c.Urbanization.Trim())
            {
                return true;
            }

            if (dc.City != null && c.City != null && dc.City.Trim() != c.City.Trim())
            {
                return true;
            }

            if (dc.State != null && c.State != null && dc.State.Trim() != c.State.Trim())
            {
                return true;
            }

            if (dc.Zip != null && c.Zip != null && dc.Zip.Trim() != c.Zip.Trim())
            {
                return true;
            }

            // A null stored country is treated as empty, so a foreign address whose country is set
            // but wasn't stored reads as a change. The country is compared only when the model is
            // marked foreign, and a null model Country is treated as empty too.
            var dcCountry = (dc.Country ?? "");

            if (c.IsForeign && dcCountry.Trim() != (c.Country ?? "").Trim())
            {
                return true;
            }

            // With no difference found, the model's HasDifferentCompanyInformation is also set to
            // false as a side effect, which the callers may overwrite afterwards.
            companyModel.HasDifferentCompanyInformation = false;
            return false;
        }

        /// <summary>
        /// Returns false at once if either legal name is null, without looking at commercial names.
        /// Otherwise a trimmed legal-name difference returns true, and the commercial names are
        /// compared the same way only when the legal names match.
        /// </summary>
        public bool HasCompanyNameChange(Data.Entities.Company defaultCompany, IRS944CompanyInfoModel companyModel)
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
