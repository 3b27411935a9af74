/*
 * Serves the HTTP API for a company's 480.6B1 informative return. Routes cover license status,
 * loading or creating the return, recalculating totals, saving and updating, importing credits and
 * detail, clearing credits, and rendering the PDF form. Most routes turn the route value `cid`
 * into a company document id and look the company up over `Bus`. They then load the stored
 * `I480_6B1`, run it through `CalculateInformative4806B1`, often together with year-to-date
 * payment sums from `I4806B1CalculateTotalsToDateSaga`, and map the result to `I480_6B1ViewModel`.
 * Changes are persisted only by sending `I480_6B1SaveCommand`; the calculate, import-credits and
 * clear-credits routes just return computed data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Validation;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class I4806B1Module : NancyModule
    {
        /// <summary>
        /// All routes are registered in the constructor under the base path from `RoutesConfig`.
        /// Several handlers read `o.cid` although their own patterns declare no `cid`, so that
        /// value has to be captured by this module-level path.
        /// </summary>
        public I4806B1Module() : base(RoutesConfig.Instance.ApiI4806B1)
        {
            Get["/license"] = o =>
            {
                // Asks the licensing saga for this module's license state, using the current
                // module config name, and returns the enum as its string name.
                var licenseStatus = Bus.Execute<LicenseStatus>(new LicenseStatusSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                return Response.AsJson(new
                {
                    license = licenseStatus.ToString()
                });
            };

            Get["/"] = o =>
            {
                // Company ids are stored as `companies/{machine}/{number}`. With cid "12" the
                // query id becomes `companies/<MachineName>/12`. `Convert.ToInt64` throws on a
                // non-numeric cid, so such requests fail before any lookup.
                CompanyQuery query = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(query);

                // A missing company is answered with 400 before anything is computed, so the calls
                // below can dereference `companyTemp`.
                if (companyTemp == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Company does not exist!",
                        Exception = null
                    }, HttpStatusCode.BadRequest);
                }

                var i480B1 = Bus.Query<I480_6B1>(new I480_6B1Query
                {
                    CompanyId = companyTemp.Id
                });

                var calculations = new CalculateInformative4806B1();

                // If a return is already stored, its totals are recomputed on every read rather
                // than trusted as stored. Otherwise the calculator builds a fresh return for the
                // company, and nothing is saved here.
                if (i480B1 != null)
                {
                    I480_6B1NewModel dataToReturnTemp = calculations.CalculateTotals(this.Map<I480_6B1NewModel>(i480B1));
                    return Response.AsJson(this.Map<I480_6B1ViewModel>(dataToReturnTemp), HttpStatusCode.OK);
                }
                else
                {
                    var i460 = calculations.GetNewI4806B1(companyTemp.Id);
                    // The new return's `CompanyId` is replaced with the raw route value, so the
                    // client sees the numeric id rather than the document id.
                    i460.CompanyId = o.cid;
                    return Response.AsJson(this.Map<I480_6B1ViewModel>(i460), HttpStatusCode.OK);
                }
            };

            Get["/pdf"] = o =>
            {
                // `forceDownload` comes from the query string and is passed to `FileResponse` on
                // both branches.
                var forceDownload = (bool)Request.Query["forceDownload"];
                // When the licensing saga asks for watermarks, the template is run through the PDF
                // generator with a watermark-only mapping. Otherwise the template bytes are
                // returned unchanged under a different download name.
                if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
                {
                    WatermarkEmptyPdf blankPDF = new WatermarkEmptyPdf { HasWatermark = true };
                    // The template path is the assembly's directory plus a `Pdf` subfolder built
                    // with backslashes. The generated bytes are wrapped in a stream created before
                    // the response and handed back by the closure.
                    var tempPdfStream = new MemoryStream(Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_6B1.pdf", WatermarkEmptyPdfMapping.GetMaps(blankPDF), true, false).PdfData);
                    return new FileResponse(() => { return tempPdfStream; }, "application/pdf", "480_6B1.pdf", forceDownload);
                }
                else
                {
                    return
                            new FileResponse(() => { return new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(this.GetType().Assembly.Location) + "\\Pdf\\480_6B1.pdf")); }, "application/pdf", "i480_6B1_blank.pdf", forceDownload);
                }
            };


            // This is a stateless recalculation of the posted model: nothing is read from or
            // written to storage. It answers 203 instead of 200, and `/calculate/part2` below
            // follows the same pattern.
            Post["/calculate"] = o =>
            {
                var model = this.Bind<I480_6B1NewModel>();
                var calculations = new CalculateInformative4806B1();

                model = calculations.CalculateTotals(model);

                return Response.AsJson(this.Map<I480_6B1ViewModel>(model), HttpStatusCode.NonAuthoritativeInformation);
            };

            Post["/calculate/part2"] = o =>
            {
                var model = this.Bind<I480_6B1NewModel>();
                var calculations = new CalculateInformative4806B1();

                // Only the Part 2 totals are recalculated here, whereas `/calculate` runs the full
                // `CalculateTotals`.
                model = calculations.CalculatePart2Totals(model);

                return Response.AsJson(this.Map<I480_6B1ViewModel>(model), HttpStatusCode.NonAuthoritativeInformation);
            };

            Post["/"] = o =>
            {
                var model = this.Bind<I480_6B1NewModel>();
                // Validation runs against the entity mapping of the posted model, not the model
                // itself, so the rules come from whatever validator is registered for `I480_6B1`.
                ModelValidationResult modelValidationResult = this.Validate(this.Map<I480_6B1>(model));

                var status = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(status);
                // When validation fails, the posted data is set aside. With no stored return, the
                // posted model is echoed back with 200. With a stored return, that return is
                // recalculated from year-to-date payment sums, totalled, saved and returned.
                if (!modelValidationResult.IsValid)
                {
                    var i480 = Bus.Query<I480_6B1>(new I480_6B1Query
                    {
                        CompanyId = companyTemp.Id
                    });

                    if (i480 == null)
                    {
                        return Response.AsJson(this.Map<I480_6B1ViewModel>(model), HttpStatusCode.OK);
                    }

                    var yearSumations =
                        Bus.Execute<List<Data.Reducers.Payment_4806ABYearSumationReducer.Result>>(
                            new I4806B1CalculateTotalsToDateSaga { CompanyId = companyTemp.Id });

                    var calculations = new CalculateInformative4806B1();
                    // `CalculateI4806B1` must run before `CalculateTotals`, so the totals are
                    // taken over the figures rebuilt from the year summations.
                    model = calculations.CalculateI4806B1(this.Map<I480_6B1NewModel>(i480), yearSumations);
                    model = calculations.CalculateTotals(model);

                    Bus.Send(new I480_6B1SaveCommand
                    {
                        I480_6B1 = this.Map<I480_6B1>(model)
                    });


                    return Response.AsJson(this.Map<I480_6B1ViewModel>(model), HttpStatusCode.OK);
                }
                else
                {
                    // On the valid path, a new entity is built from the posted Part1 and Part2
                    // plus the resolved company id and saved. Any other posted fields are not
                    // copied into it.
                    if (companyTemp == null)
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "No company found!",
                            Exception = ""
                        }, HttpStatusCode.BadRequest);
                    }

                    I480_6B1 i480_6B1Temp = new I480_6B1
                    {
                        CompanyId = companyTemp.Id,
                        Part1 = this.Map<I480_6B1Part1>(model.Part1),
                        Part2 = this.Map<I480_6B1Part2>(model.Part2)
                    };


                    Bus.Send(new I480_6B1SaveCommand
                    {
                        I480_6B1 = i480_6B1Temp
                    });

                    return Response.AsJson(this.Map<I480_6B1ViewModel>(i480_6B1Temp), HttpStatusCode.OK);
                }
            };

            Put["/{pid}"] = o =>
            {
                // The `pid` route value is not read; the record is identified by `model.Id` from
                // the body.
                var model = this.Bind<I480_6B1ViewModel>();

                var status = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(status);
                if (companyTemp == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "No company found!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                var existing = Bus.Query<I480_6B1>(new I480_6B1Query { Id = model.Id });
                // A stored record that belongs to another company is rejected with 400. An id with
                // no stored record falls through and is created as a new entity.
                if (existing != null && existing.CompanyId != companyTemp.Id)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Informative return does not exist for this company!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                // For an existing record the posted view model is mapped onto the loaded entity,
                // so the mapping determines which stored fields survive. `CompanyId` is then
                // always forced to the resolved company, whatever the body carried.
                var entity = existing == null ? this.Map<I480_6B1>(model) : this.Map(model, existing);
                entity.CompanyId = companyTemp.Id;

                Bus.Send(new I480_6B1SaveCommand
                {
                    I480_6B1 = entity
                });

                return Response.AsJson(this.Map<I480_6B1ViewModel>(entity), HttpStatusCode.OK);
            };

            Put["/importcredits/{pid}"] = o =>
            {
                var modelTemp = this.Bind<I480_6B1ViewModel>();
                // Validation runs on the view model before the company result is checked. An
                // invalid body therefore gets a 400 with validation details even when the company
                // does not exist.
                var validationResult = this.Validate(modelTemp);

                var status = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(status);
                if (!validationResult.IsValid)
                {
                    return Response.BadRequestAsJson(validationResult);
                }

                if (companyTemp == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "No company found!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                var taxes = Bus.Query<I480_6B1>(new I480_6B1Query { Id = modelTemp.Id });
                // With no stored return for the posted id, the body is echoed back with 200 and no
                // credits are imported.
                if (taxes == null)
                {
                    return Response.AsJson(modelTemp);
                }

                if (taxes.CompanyId != companyTemp.Id)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Informative return does not exist for this company!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                var entity = this.Map<I480_6B1>(modelTemp);
                // Part 1 is always taken from the stored record, not from the body, before the
                // year summations are applied. Only the posted Part 2 and the other fields go into
                // the calculation.
                entity.Part1 = taxes.Part1;

                var yearSumations =
                    Bus.Execute<List<Data.Reducers.Payment_4806ABYearSumationReducer.Result>>(
                        new I4806B1CalculateTotalsToDateSaga { CompanyId = companyTemp.Id });


                var calculations = new CalculateInformative4806B1();
                var viewModel = calculations.CalculateI4806B1(this.Map<I480_6B1NewModel>(entity), yearSumations);

                // Part 1 is reset from storage again after `CalculateI4806B1`, so whatever that
                // call produced for Part 1 is discarded. Only the Part 2 import and then the
                // totals take effect. The result is returned but not saved.
                viewModel.Part1 = this.Map<I480_6B1Part1Model>(taxes.Part1);

                viewModel = calculations.CalculateTotals(viewModel);

                return Response.AsJson(this.Map<I480_6B1ViewModel>(viewModel), HttpStatusCode.OK);
            };

            Post["/clearcredits"] = o =>
            {
                var modelTemp = this.Bind<I480_6B1ViewModel>();
                var validationResult = this.Validate(modelTemp);

                var status = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(status);
                if (!validationResult.IsValid)
                {
                    return Response.BadRequestAsJson(validationResult);
                }

                if (companyTemp == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "No company found!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                var calculations = new CalculateInformative4806B1();
                // Credits are cleared on the posted model alone. Nothing is loaded or saved, and
                // the company lookup serves only as an existence check.
                var viewModel = calculations.ClearCredits(this.Map<I480_6B1NewModel>(modelTemp));

                return Response.AsJson(this.Map<I480_6B1ViewModel>(viewModel), HttpStatusCode.OK);
            };

            Post["/importdetail/part1/"] = o =>
            {
                var modelTemp = this.Bind<I480_6B1ViewModel>();
                var validationResult = this.Validate(modelTemp);

                var status = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(status);

                // On a valid body, the stored return for the company is rebuilt from year-to-date
                // payment sums. The computed Part 1 is kept, and Part 2 comes from the body.
                if (validationResult.IsValid)
                {
                    var i4806B1 = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = companyTemp.Id });

                    if (i4806B1 == null)
                    {
                        return Response.AsJson(modelTemp, HttpStatusCode.OK);
                    }

                    var yearSummations =
                        Bus.Execute<List<Data.Reducers.Payment_4806ABYearSumationReducer.Result>>(
                            new I4806B1CalculateTotalsToDateSaga { CompanyId = modelTemp.CompanyId });

                    var calculations = new CalculateInformative4806B1();
                    var viewModel = calculations.CalculateI4806B1(this.Map<I480_6B1NewModel>(i4806B1), yearSummations);
                    viewModel.Part2 = this.Map<I480_6B1Part2Model>(modelTemp.Part2);
                    i4806B1.Part1 = this.Map<I480_6B1Part1>(viewModel.Part1);
                    i4806B1.Part2 = this.Map<I480_6B1Part2>(modelTemp.Part2);

                    // The save is sent before `CalculateTotals` runs. The persisted entity
                    // therefore holds the imported Part 1 and posted Part 2 without the
                    // recalculated totals, which appear only in the response.
                    Bus.Send(new I480_6B1SaveCommand
                    {
                        I480_6B1 = i4806B1
                    });
                    viewModel = calculations.CalculateTotals(viewModel);

                    return Response.AsJson(this.Map<I480_6B1ViewModel>(viewModel), HttpStatusCode.OK);
                }


                // The company check is reached only when validation failed, so a missing company
                // takes precedence over validation errors on that path.
                if (companyTemp == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "No company found!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                return Response.BadRequestAsJson(validationResult);
            };

            Post["/importdetail/part2/"] = o =>
            {
                var modelTemp = this.Bind<I480_6B1ViewModel>();
                var validationResult = this.Validate(modelTemp);

                var status = new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                };

                Company companyTemp = Bus.Query<Company>(status);

                // This mirrors the Part 1 import with the roles reversed: Part 2 is taken from the
                // year-summation calculation, and Part 1 comes from the posted body.
                if (validationResult.IsValid)
                {
                    var i4806B1 = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = companyTemp.Id });

                    if (i4806B1 == null)
                    {
                        return Response.AsJson(modelTemp, HttpStatusCode.OK);
                    }

                    var yearSummations =
                        Bus.Execute<List<Data.Reducers.Payment_4806ABYearSumationReducer.Result>>(
                            new I4806B1CalculateTotalsToDateSaga { CompanyId = modelTemp.CompanyId });

                    var calculations = new CalculateInformative4806B1();
                    var viewModel = calculations.CalculateI4806B1(this.Map<I480_6B1NewModel>(i4806B1), yearSummations);

                    // The response model's `CompanyId` is set to the numeric part of the stored
                    // document id, for example `companies/<MachineName>/12` becomes "12".
                    viewModel.CompanyId = i4806B1.CompanyId.ToNumericId().ToString();
                    i4806B1.Part1 = this.Map<I480_6B1Part1>(modelTemp.Part1);
                    i4806B1.Part2 = this.Map<I480_6B1Part2>(viewModel.Part2);

                    Bus.Send(new I480_6B1SaveCommand
                    {
                        I480_6B1 = i4806B1
                    });

                    // As in the Part 1 import, the entity is saved before totals are calculated,
                    // so the totals exist only in the returned view model.
                    viewModel = calculations.CalculateTotals(viewModel);

                    return Response.AsJson(this.Map<I480_6B1ViewModel>(viewModel), HttpStatusCode.OK);
                }


                if (companyTemp == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "No company found!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                return Response.BadRequestAsJson(validationResult);
            };

            #region PDFForms

            // `{id*}` captures the rest of the path including slashes, so a document id such as
            // `x/y/z` can be passed as-is.
            Get["/pdfForm/{id*}"] = o =>
            {
                bool forceDownload = (bool)Request.Query["forceDownload"];

                var i4806B1 = Bus.Query<I480_6B1>(new I480_6B1Query { Id = o.id });
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                // A return owned by another company is refused. If no return is found, the PDF is
                // still produced from an empty `I480_6B1NewModel` filled with company data.
                if (i4806B1 != null && i4806B1.CompanyId != company.Id)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Informative return does not exist for this company!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

                var showWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                var calculations = new CalculateInformative4806B1();
                // A stored return has its totals recalculated before printing, so the form never
                // shows stale stored totals.
                var report = i4806B1 == null
                    ? new I480_6B1NewModel()
                    : calculations.CalculateTotals(this.Map<I480_6B1NewModel>(i4806B1));

                InformativeReturns companyInfo = company.AnnualInformation.InformativeReturns;
                // The authorized representative is found by the contact id stored in the annual
                // informative-returns settings. If no contact matches, the `?.` accesses leave
                // `ContactName` and `Title` null on the form.
                CompanyContact authorizedRepresentative =
                company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);

                var pdf = new I480_6B1Pdf
                {
                    Form = report,
                    EIN = company.EIN,
                    Name = companyInfo.CompanyName,
                    PostalAddress = companyInfo.Address,
                    Email = company.Email,
                    Phone = company.Phone.PhoneFormat(),
                    IndustrialCodeId = company.IndustrialCodeId.ToString(),
                    NAICSCodeId = company.NAICSCodeId.ToString(),
                    MunicipalCodeId = company.MunicipalCodeId.ToString(),
                    ContactName = authorizedRepresentative?.CompleteName,
                    Title = authorizedRepresentative?.Title,
                    Year = application.Year,
                    SetupPrintDateOnForms = companyInfo.PrintSignatureDate,
                    HasWatermark = showWatermark,
                    FormDate = DateTime.UtcNow
                };

                // `FormDate` defaults to UTC and is replaced with local server time only when the
                // application setup asks for dates on forms. That setup flag is separate from the
                // company-level `PrintSignatureDate` passed above.
                if (application.SystemSetup.PrintDateOnForms)
                {
                    pdf.FormDate = DateTime.Now;
                }

                // The download name includes the company EIN, so a company with EIN 123 gets
                // `I480_6B1_123.pdf`.
                string fileName = $"I480_6B1_{company.EIN}.pdf";

                // The same template as the blank-form route is filled through `I480_6B1PdfMapping`
                // with the gathered data and the watermark flag.
                var tempPdfStream = new MemoryStream(Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\480_6B1.pdf", I480_6B1PdfMapping.GetMaps(pdf), true, false).PdfData);
                return new FileResponse(() => { return tempPdfStream; }, "application/pdf", fileName, forceDownload);
            };



            #endregion
        }
    }
}
