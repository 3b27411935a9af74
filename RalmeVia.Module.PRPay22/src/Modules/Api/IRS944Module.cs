/*
 * Serves the HTTP API for a company's annual IRS 944 return, under the base path taken from
 * RoutesConfig. Most routes bind an IRS944Model from the request and look up the stored IRS944 for
 * a company and year through Bus. They then recompute parts with CalculateAnnualReport_944, map
 * between entity and model with Map, and send IRS944AnnualReturnSaveCommand where the route saves.
 * The stored Submitted flag decides whether the "/form", "/" and "/Part2" routes change the stored
 * parts. PDF routes fill templates from the Pdf folder beside the assembly. HasCompanyNameChange
 * and HasAddressChange compare the company record with the return's company information.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using simplyCQRS;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS944;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class IRS944Module : Nancy.NancyModule
    {
        public IRS944Module() : base(RoutesConfig.Instance.ApiIRS944)
        {
            Get["/license"] = _ =>
            {
                // Runs the license saga for the current module's name and returns the resulting
                // enum name as a string in a Status field.
                var license = Bus.Execute<LicenseStatus>(new LicenseStatusSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                return Response.AsJson(new { Status = license.ToString() });
            };

            Get["/info"] = _ =>
            {
                // The company comes from the query string, and the year comes from the application
                // record; int.Parse throws if app.Year is not numeric.
                var companyId = (string)Request.Query["companyId"];

                var app = Bus.Query<Application>(new ApplicationQuery());

                var IRS944 = Bus.Query<IRS944>(new IRS944Query()
                {
                    CompanyId = companyId,
                    Year = int.Parse(app.Year)
                });

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = companyId
                });

	            var model = this.Map<IRS944Model>(IRS944);

                // When no return is stored for this company and year, mapping yields null and a
                // fresh model is seeded only with company information mapped from the company
                // record.
                if (model == null)
                {
                    model = new IRS944Model
                    {
                        CompanyInformation = this.Map<IRS944CompanyInfoModel>(company)
                    };
                }

	            var prepararers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
				// Joins one less than the numeric form of app.Year, " - " and app.Year; if
				// ToNumericId gives 2022 for "2022", the label is "2021 - 2022".
				model.FiscalYear = $"{app.Year.ToNumericId() - 1}{" - "}{app.Year}";
				model.Year = int.Parse(app.Year);
				// These flags are recomputed from the current company record on every load, so
				// stored values do not carry over, and the combined flag must be set after both
				// checks.
				model.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(company, model.CompanyInformation);
				model.CompanyInformation.AddressChange = this.HasAddressChange(company, model.CompanyInformation);
				model.CompanyInformation.HasDifferentCompanyInformation = model.CompanyInformation.CompanyNameChange || model.CompanyInformation.AddressChange;
				model.CompanyInformation.Preparers = prepararers;
				// The EIN always comes from the company record, replacing any EIN in the stored
				// return.
				model.CompanyInformation.EIN = company.EIN;
                return Response.AsJson(model);
            };

            Get["/pdf/{languageid}"] = o =>
            {
                // A languageid of "1" picks the 944en files; any other value picks the 944pr
                // files.
                var pdfVersion = o.languageid == "1" ? "944en.pdf" : "944pr.pdf";
                var pdfBlank = o.languageid == "1" ? "IRS944EN_blank.pdf" : "IRS944PR_blank.pdf";

                bool forceDownload = (bool)Request.Query["forceDownload"];
                var isLicensed = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                // The saga result decides the path: when true, the template goes through the
                // watermark mapping; otherwise the template bytes are served unchanged.
                if (isLicensed)
                {
                    var data = new WatermarkEmptyPdf
                    {
                        HasWatermark = true
                    };
                    var mapper = Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}{$"\\Pdf\\{pdfVersion}"}", WatermarkEmptyPdfMapping.GetMaps(data));
                    var stream = new MemoryStream(mapper.PdfData);
                    return new FileResponse(source: () => stream, contentType: "application/pdf", fileName: $"\\Pdf\\{pdfVersion}", forceDownload: forceDownload);
                }

                // Reads the template from the Pdf folder next to the module assembly and serves it
                // under the blank file name.
                return new FileResponse(source: () => new MemoryStream(System.IO.File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + $"\\Pdf\\{pdfVersion}")), contentType: "application/pdf", fileName: pdfBlank, forceDownload: forceDownload);
            };

			Post["/form"] = _ =>
			{
				// Calculates the return for display without sending a save command; the stored
				// return is only read.
				var form = this.Bind<IRS944Model>();
				IRS944 irs944 =
							Bus.Query<IRS944>(new IRS944Query()
							{
								CompanyId = form.CompanyId,
								Year = form.Year
							});

				// A return that does not exist yet forces Part 1 to be recalculated, so this flag
				// must be set before ReturnPart1 reads the form.
				if (irs944 == null)
					form.RecalculatePart1 = true;

				var calcs = new CalculateAnnualReport_944();
				// Part 1 is calculated once here and used by both branches below.
				var pt1 = calcs.ReturnPart1(form);

				if (irs944 == null)
				{
					// The new return exists only in memory; Part 2 is calculated from the form and
					// the whole return is mapped back to a result.
					irs944 = new IRS944
					{
						CompanyId = form.CompanyId,
						CompanyInformation = this.Map<IRS944CompanyInfo>(form.CompanyInformation),
						Year = form.Year,
						Part1 = pt1,
						IsFinalReturn = form.IsFinalReturn,
						Submitted = form.Submitted
					};

					var pt2 = calcs.ReturnPart2(form);
					irs944.Part2 = this.Map<IRS944Part2>(pt2);

					form = this.Map<IRS944Model>(irs944);

					return Response.AsJson(this.Map<IRS944ResultModel>(form));

				}
				// Company information and Part 2 are refreshed only on returns not yet submitted.
				if (!irs944.Submitted)
				{
					var adjustReceived = irs944.Part1.ApplyToNextReturnOrReimburse;

					irs944.Part1.ApplyToNextReturnOrReimburse = adjustReceived;
					irs944.CompanyInformation = this.Map<IRS944CompanyInfo>(form.CompanyInformation);
					if (irs944.Part2 != null)
					{
						// The Part 2 flags come from the stored total: 2499.99 gives
						// IsLessThan2500 true and Is2500OrMore false, while 2500 gives the
						// reverse.
						irs944.Part2.IsLessThan2500 = irs944.Part2.Total < 2500;
						irs944.Part2.Is2500OrMore = !(irs944.Part2.IsLessThan2500);
					}

					// Part 2 is recalculated only when none is stored or when the client sets
					// Part2.ForceRecalc; otherwise the stored Part 2 is kept.
					if (irs944.Part2 == null)
					{
						var pt2 = calcs.ReturnPart2(form);
						irs944.Part2 = this.Map<IRS944Part2>(pt2);
					}
					else if (form.Part2.ForceRecalc)
					{
						var pt2 = calcs.ReturnPart2(form);
						irs944.Part2 = this.Map<IRS944Part2>(pt2);
					}
				}

				// These two flags are taken from the form even when the stored return was already
				// submitted.
				irs944.IsFinalReturn = form.IsFinalReturn;
				irs944.Submitted = form.Submitted;
				form = this.Map<IRS944Model>(irs944);
				// The response's Part 1 is always the fresh calculation, not the stored Part 1.
				form.Part1 = this.Map<IRS944Part1Model>(pt1);
				return Response.AsJson(this.Map<IRS944ResultModel>(form));
			};

            Post["/"] = _ =>
            {
                var form = this.Bind<IRS944Model>();
                // The form is mapped first so its Id can tell a new return from an existing one.
                var irs944 = this.Map<IRS944>(form);

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = form.CompanyId
                });

                form.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(company, form.CompanyInformation);
                form.CompanyInformation.AddressChange = this.HasAddressChange(company, form.CompanyInformation);
                form.CompanyInformation.HasDifferentCompanyInformation = form.CompanyInformation.CompanyNameChange || form.CompanyInformation.AddressChange;

                // A null or "0" Id means no return exists yet, so a new one is built from the form
                // and saved.
                if (irs944.Id == null || irs944.Id == "0")
                {
                    // Picks the Id of the first active preparer marked as default, or null when
                    // there is none.
                    var prep = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).Where(x => x.IsDefaultPreparer).Select(m => m.Id).FirstOrDefault();
                    irs944 = new IRS944
                    {
                        CompanyId = form.CompanyId,
                        CompanyInformation = this.Map<IRS944CompanyInfo>(form.CompanyInformation),
	                    Year = form.Year,
	                    Part1 = this.Map<IRS944Part1>(form.Part1),
	                    Part2 = this.Map<IRS944Part2>(form.Part2),
						IsFinalReturn = form.IsFinalReturn,
						Submitted = form.Submitted
                    };

	                // A preparer chosen on the form is kept; the default preparer fills in only
	                // when none was given.
	                irs944.CompanyInformation.PreparerId = irs944.CompanyInformation.PreparerId ?? prep;

                    Bus.Send(new IRS944AnnualReturnSaveCommand {IRS944 = irs944});

	                var modelRes = this.Map<IRS944Model>(irs944);
	                modelRes.CompanyInformation.CompanyNameChange = this.HasCompanyNameChange(company, modelRes.CompanyInformation);
	                modelRes.CompanyInformation.AddressChange = this.HasAddressChange(company, modelRes.CompanyInformation);
					return Response.AsJson(this.Map<IRS944ResultModel>(modelRes));
                }
                // Looks up the existing return by its Id to check whether it was submitted.
                var stored = Bus.Query<IRS944>(new IRS944Query { IRS944Id = irs944.Id });
                // If no stored return is found, the Submitted flag sent with the form decides
                // whether to save.
                if (!(stored ?? irs944).Submitted)
                {
					// The form is mapped onto the stored entity when one exists, otherwise into a
					// new entity.
					irs944 = stored == null ? this.Map<IRS944>(form) : this.Map(form, stored);
					Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = irs944 });
                }

                // The response echoes the bound form with the recomputed change flags, whether or
                // not a save happened.
                return Response.AsJson(this.Map<IRS944ResultModel>(form));
            };

            Post["/Part2"] = _ =>
            {
                var form = this.Bind<IRS944Model>();

                IRS944 irs944 =
                                Bus.Query<IRS944>(new IRS944Query()
                                {
                                    CompanyId = form.CompanyId,
                                    Year = form.Year
                                });

                var calcs = new CalculateAnnualReport_944();

                // With no stored return, the return is built from the form and given a calculated
                // Part 2.
                if (irs944 == null)
                {
                    irs944 = this.Map<IRS944>(form);
                    var pt2 = calcs.ReturnPart2(form);
                    irs944.Part2 = this.Map<IRS944Part2>(pt2);
                }
                else if (!irs944.Submitted)
                {
                    if (irs944.Part2 == null)
                    {
                        var pt2 = calcs.ReturnPart2(form);
                        irs944.Part2 = this.Map<IRS944Part2>(pt2);
                    }
                    else if (form.Part2.ForceRecalc)
                    {
                        var pt2 = calcs.ReturnPart2(form);
                        irs944.Part2 = this.Map<IRS944Part2>(pt2);
                    }
                }

                // Part 2 is never saved as null; an empty Part 2 stands in when nothing was
                // calculated.
                if (irs944.Part2 == null)
                {
                    irs944.Part2 = new IRS944Part2();
                }

                // The save is sent in every case, including for submitted returns, whose Part 2
                // was left as stored.
                Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = irs944 });

                return Response.AsJson(this.Map<IRS944ResultModel>(this.Map<IRS944Model>(irs944)));
            };

            Put["/Part2"] = _ =>
            {
                var form = this.Bind<IRS944Model>();

                // Rejects a form that maps to no entity; otherwise the whole return mapped from
                // the form is saved as sent.
                if (this.Map<IRS944>(form) == null)
                {
                    return Response.BadRequestAsJson("IRS944Part2 not found.");
                }

                Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = this.Map<IRS944>(form) });

                return Response.AsJson(this.Map<IRS944ResultModel>(form));
            };

            Post["/Part3"] = _ =>
            {
                var form = this.Bind<IRS944Model>();

                IRS944 irs944 =
                                Bus.Query<IRS944>(new IRS944Query()
                                {
                                    CompanyId = form.CompanyId,
                                    Year = form.Year
                                });

                if (irs944 == null)
                {
                    irs944 = this.Map<IRS944>(form);
                }

                // The form's Part 3 is copied only when the return already has a Part 3; otherwise
                // an empty Part 3 is created and saved.
                if (irs944.Part3 == null)
                {
                    irs944.Part3 = new IRS944Part3();
                }
                else
                {
                    irs944.Part3 = this.Map<IRS944Part3>(form.Part3);
                }

                Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = irs944 });

                return Response.AsJson(this.Map<IRS944ResultModel>(this.Map<IRS944Model>(irs944)));
            };

            Put["/Part3"] = _ =>
            {
                var form = this.Bind<IRS944Model>();

                // Same as the Part 2 update: a null mapping is rejected, otherwise the form is
                // saved as sent.
                if (this.Map<IRS944>(form) == null)
                {
                    return Response.BadRequestAsJson("IRS944Part3 not found.");
                }

                Bus.Send(new IRS944AnnualReturnSaveCommand { IRS944 = this.Map<IRS944>(form) });

                return Response.AsJson(this.Map<IRS944ResultModel>(form));
            };

            Get["/pdfForm/{languageid}"] = o =>
            {
                var companyId = (string)Request.Query["companyId"];
                bool forceDownload = (bool)Request.Query["forceDownload"];

                var app = Bus.Query<Application>(new ApplicationQuery());
                string languageId = o.languageid;

                var IRS944 = Bus.Query<IRS944>(new IRS944Query()
                {
                    CompanyId = companyId,
                    Year = int.Parse(app.Year)
                });

                // With no return stored for the current year, a bad request carries a no-data
                // message chosen by the parsed language id.
                if (IRS944 == null)
                {
                    return
                        Response.BadRequestAsJson(
                            MessageHelper.NoData(int.Parse(languageId)));
                }

                // The download name always starts with 944EN, whatever the language: an EIN X and
                // year 2022 give "944EN_X_2022.pdf".
                var saveAs = $"{$"944EN_{IRS944.CompanyInformation.EIN}_{IRS944.Year}"}.pdf";
                var pdfPath = languageId == "1" ? "\\Pdf\\944en.pdf" : "\\Pdf\\944pr.pdf";

                var stream = GetPdf(IRS944, pdfPath);

                return new FileResponse(source: () => stream, contentType: "application/pdf", fileName: saveAs, forceDownload: forceDownload);
            };

            // Calculates Part 1 for the posted form and answers with status 203 without saving.
            Post["/calcPart1"] = _ =>
			{
				var form = this.Bind<IRS944Model>();

				var calcs = new CalculateAnnualReport_944();
				var res1 = calcs.ReturnPart1(form);
				form.Part1 = this.Map<IRS944Part1Model>(res1);

				var res = this.Map<IRS944ResultModel>(form);
				return Response.AsJson(res, HttpStatusCode.NonAuthoritativeInformation);
			};

			// Calculates Part 2 for the posted form and answers with status 203 without saving.
			Post["/recalculePart2"] = _ =>
            {
				var form = this.Bind<IRS944Model>();

				var calcs = new CalculateAnnualReport_944();
				var res2 = calcs.ReturnPart2(form);
				form.Part2 = this.Map<IRS944Part2Model>(res2);

				return Response.AsJson(this.Map<IRS944ResultModel>(form), HttpStatusCode.NonAuthoritativeInformation);
			};

        }

        /// <summary>
        /// Fills a 944 template with a stored return and returns the generated bytes as a new
        /// stream. The preparer is the active preparer whose Id matches the return's PreparerId, or
        /// null when none matches. The watermark setting comes from the same saga the blank-PDF
        /// route uses.
        /// </summary>
        private MemoryStream GetPdf(IRS944 irs944, string pdfPath)
        {
            bool hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
            {
                Application = ModuleConfig.GetModuleConfigCurrent().Name
            });

            PdfMappings.Entities.IRS944Pdf pdfData = new PdfMappings.Entities.IRS944Pdf
            {
                TaxReturn = irs944,
                HasWatermark = hasWatermark
            };

            pdfData.Preparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x => x.Id == irs944.CompanyInformation.PreparerId);

            var mapper = Generator.Generate($"{Path.GetDirectoryName(GetType().Assembly.Location)}{pdfPath}", PdfMappings.IRS944PdfMapping.GetMaps(pdfData));

            return new MemoryStream(mapper.PdfData);
        }

		/// <summary>
		/// Reports whether the posted postal address differs from the company record. It compares
		/// street, urbanization, city, state and zip in that order, trimming each, and returns true
		/// at the first mismatch. A field that is null on either side is skipped, not counted as a
		/// change, so "Main St " and "Main St" match. Country is compared only when the model
		/// address is foreign, with null read as empty.
		/// </summary>
		public bool HasAddressChange(Company defaultCompany, IRS944CompanyInfoModel companyModel)
		{
			// Postal Address Comparison
			var postalAddress = defaultCompany.PostalAddress;
			var modelAddress = companyModel.PostalAddress;

			if (postalAddress.Street != null && modelAddress.Street != null && postalAddress.Street.Trim() != modelAddress.Street.Trim())
			{
				return true;
			}
			else if (postalAddress.Urbanization != null && modelAddress.Urbanization != null && postalAddress.Urbanization.Trim() != modelAddress.Urbanization.Trim())
			{
				return true;
			}
			else if (postalAddress.City != null && modelAddress.City != null && postalAddress.City.Trim() != modelAddress.City.Trim())
			{
				return true;
			}
			else if (postalAddress.State != null && modelAddress.State != null && postalAddress.State.Trim() != modelAddress.State.Trim())
			{
				return true;
			}
			else if (postalAddress.Zip != null && modelAddress.Zip != null && postalAddress.Zip.Trim() != modelAddress.Zip.Trim())
			{
				return true;
			}
			else
			{
				var compCountry = postalAddress.Country ?? string.Empty;
				if (modelAddress.IsForeign && compCountry.Trim() != (modelAddress.Country ?? string.Empty).Trim())
				{
					return true;
				}
			}
			// With no difference found, this also clears HasDifferentCompanyInformation on the
			// model passed in.
			companyModel.HasDifferentCompanyInformation = false;
			return false;
		}

		/// <summary>
		/// Reports a name change when the trimmed legal names differ, and then when the trimmed
		/// commercial names differ. A null legal name on either side returns false without checking
		/// commercial names, and a null commercial name returns false.
		/// </summary>
		public bool HasCompanyNameChange(Company defaultCompany, IRS944CompanyInfoModel companyModel)
		{
			if (defaultCompany.Name == null || companyModel.CompanyName == null)
				return false;

			// Name Comparison
			if (defaultCompany.Name.Trim() != companyModel.CompanyName.Trim())
			{
				return true;
			}
			else if (defaultCompany.CommercialName == null || companyModel.CommercialName == null)
				return false;
			else if (defaultCompany.CommercialName.Trim() != companyModel.CommercialName.Trim())
			{
				return true;
			}

			return false;
		}
    }
}
