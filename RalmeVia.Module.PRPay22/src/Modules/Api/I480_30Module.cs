/*
 * Serves the 480.30 informative return over HTTP: every handler resolves the company from the cid
 * route value and the machine name, then works through the Bus with queries for stored data, sagas
 * for license, watermark and payment totals, and commands to save. Posted forms are bound to
 * models, mapped to the stored I480_30 entity or view model, and passed through
 * CalculateInformative480_30 to fill in computed parts and totals before being returned as JSON.
 * Some import routes rebuild one part from stored payments while keeping the other part from the
 * request or the stored record. The PDF routes fill the bundled 480_30.pdf template with the
 * company, contact, preparer and form data, or return it blank.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Validation;
using NLog;
using RalmeVia.Licensing;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using simplyCQRS;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Config;
using ReportEngine;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation;
using RalmeVia.Module.PRPay22.Data.Reducers;

using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;

using PdfEngine;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class I480_30Module : NancyModule
    {
        public I480_30Module()
            : base(RoutesConfig.Instance.ApiI480_30)
        {
            // Runs the license status saga for the current module name and returns its string form
            // wrapped in a JSON body with 200.
            Get["/license"] = o =>
            {
                var stringResult = Bus.Execute<LicenseStatus>(new LicenseStatusSaga()
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                }).ToString();

                return Response.AsJson(new cl<string>(stringResult), HttpStatusCode.OK);
            };

            Get["/"] = o =>
            {
                // Company ids follow the pattern companies/{machine}/{number}; for example, cid
                // "42" on host HOST1 gives "companies/HOST1/42". A non-numeric cid makes
                // Convert.ToInt64 throw before the query runs.
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                if (company == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Company does not exist!",
                        Exception = null
                    }, HttpStatusCode.BadRequest);
                }

                // A stored return is mapped to the calculation model and only its totals are
                // recomputed; otherwise the calculator builds a new return for the company.
                var model = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });
                var calculator = new CalculateInformative480_30();

                if (model != null)
                {
                    var map = this.Map<I480_30NewModel>(model);
                    var calculatedModel = calculator.CalculateTotals(map);
                    return Response.AsJson(this.Map<I480_30ViewModel>(calculatedModel), HttpStatusCode.OK);
                }
                else
                {
                    var newModel = calculator.GetNewI480_30(company.Id);
                    // The new model gets the raw cid route value as its CompanyId, not the full
                    // "companies/..." id used in the stored record.
                    newModel.CompanyId = o.cid;

                    return Response.AsJson(this.Map<I480_30ViewModel>(newModel), HttpStatusCode.OK);
                }
            };

            // Returns the empty 480.30 template, stamped with a watermark when the licensing saga
            // says so, and otherwise the untouched file read from disk.
            Get["/pdf"] = o =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                if(shouldShowWatermarks)
                {
                    var pdfProperties = new WatermarkEmptyPdf { HasWatermark = true };
                    // The template path is built from the directory of this module's assembly, so
                    // the Pdf folder must be deployed next to the DLL.
                    var result = new MemoryStream(Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\480_30.pdf", WatermarkEmptyPdfMapping.GetMaps(pdfProperties), true, false).PdfData);
                    // The stream is created once, before the response, and the factory hands back
                    // that same instance.
                    return new FileResponse(() => result, "application/pdf", "480_30.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(System.IO.File.ReadAllBytes(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\480_30.pdf")), "application/pdf", "i480_30_blank.pdf", forceDownload);
                }
            };

            // Stateless recalculation: nothing is loaded or saved, and the posted model comes back
            // with totals computed.
            Post["/calculate"] = o =>
            {
                var model = this.Bind<I480_30NewModel>();
                var calculator = new CalculateInformative480_30();

                model = calculator.CalculateTotals(model);

                return Response.AsJson(this.Map<I480_30ViewModel>(model), HttpStatusCode.OK);
            };

            // Like /calculate, but only the Part 2 totals are computed from the posted model.
            Post["/calculate/part2"] = o =>
            {
                var model = this.Bind<I480_30NewModel>();
                var calculator = new CalculateInformative480_30();

                model = calculator.CalculatePart2Totals(model);

                return Response.AsJson(this.Map<I480_30ViewModel>(model), HttpStatusCode.OK);
            };

            // Saves a return for the company. What is saved depends on whether the posted data
            // passes validation as an I480_30 entity.
            Post["/"] = o =>
            {
                var model = this.Bind<I480_30NewModel>();
                var validationResult = this.Validate(this.Map<I480_30>(model));

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                // When validation fails, the posted values are dropped. The stored return, if any,
                // is recalculated from the payment totals to date, its totals are recomputed, and
                // the result is saved and returned. With no stored return, the posted model is
                // echoed back unsaved.
                if (!validationResult.IsValid)
                {
                    var dbModel = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

                    if (dbModel == null)
                        return Response.AsJson(this.Map<I480_30ViewModel>(model), HttpStatusCode.OK);

                    var paymentsList = Bus.Execute<List<Payment_4806CYearSumationReducer.Result>>(new I480_30CalculateTotalsToDateSaga
                    {
                        CompanyId = company.Id
                    });

                    var calculator = new CalculateInformative480_30();

                    model = calculator.CalculateI480_30(this.Map<I480_30NewModel>(dbModel), paymentsList);
                    model = calculator.CalculateTotals(model);

                    Bus.Send(new I480_30SaveCommand { I480_30 = this.Map<I480_30>(model) });

                    return Response.AsJson(this.Map<I480_30ViewModel>(model), HttpStatusCode.OK);
                }
                else
                {
                    if (company == null)
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "No company found!",
                            Exception = ""
                        }, HttpStatusCode.BadRequest);
                    }

                    // A valid post is stored as a new entity that carries only the company id and
                    // the mapped Part 1 and Part 2.
                    I480_30 entity = new I480_30
                    {
                        CompanyId = company.Id,
                        Part1 = this.Map<I480_30Part1>(model.Part1),
                        Part2 = this.Map<I480_30Part2>(model.Part2)
                    };

                    Bus.Send(new I480_30SaveCommand { I480_30 = entity });

                    return Response.AsJson(this.Map<I480_30ViewModel>(entity), HttpStatusCode.OK);
                }
            };

            // Maps the bound view model straight to the entity and saves it, then echoes the
            // request body unchanged with no recalculation.
            Put["/{pid}"] = o =>
            {
                var model = this.Bind<I480_30ViewModel>();

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                if (company == null)
                {
                    return Response.AsJson(new ErrorResponse
                                               {
                                                   Error = "No company found!",
                                                   Exception = ""
                                               }, HttpStatusCode.BadRequest);
                }

                Bus.Send(new I480_30SaveCommand() { I480_30 = this.Map<I480_30>(model) });

                return Response.AsJson(model, HttpStatusCode.OK);
            };

            // Rebuilds the credits from the payment totals to date without saving anything. The
            // return is looked up by the posted Id and must belong to the resolved company.
            Put["/importcredits/{pid}"] = o =>
            {
                var model = this.Bind<I480_30ViewModel>();
                var validationResult = this.Validate(model);

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                if (validationResult.IsValid)
                {
                    if (company == null)
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "No company found!",
                            Exception = ""
                        }, HttpStatusCode.BadRequest);
                    }

                    var entity = Bus.Query<I480_30>(new I480_30Query
                    {
                        Id = model.Id
                    });

                    // An unknown return id is answered with the posted model and 200, not an
                    // error.
                    if (entity == null)
                        return Response.AsJson(model, HttpStatusCode.OK);

                    if (entity.CompanyId != company.Id)
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "Informative return does not exist for this company!",
                            Exception = ""
                        }, HttpStatusCode.BadRequest);
                    }

                    var bindEntity = this.Map<I480_30>(model);
                    // Part 1 is taken from the stored record so that posted Part 1 values cannot
                    // reach the calculation. It is set again on the result after CalculateI480_30,
                    // so the stored Part 1 is what the totals are built on.
                    bindEntity.Part1 = entity.Part1;


                    var paymentsList = Bus.Execute<List<Payment_4806CYearSumationReducer.Result>>(new I480_30CalculateTotalsToDateSaga
                    {
                        CompanyId = company.Id
                    });

                    var calculator = new CalculateInformative480_30();
                    var updatedModel = calculator.CalculateI480_30(this.Map<I480_30NewModel>(bindEntity), paymentsList);
                    updatedModel.Part1 = this.Map<I480_30Part1Model>(entity.Part1);

                    updatedModel = calculator.CalculateTotals(updatedModel);

                    return Response.AsJson(this.Map<I480_30ViewModel>(updatedModel), HttpStatusCode.OK);
                }
                else
                {
                    return Response.BadRequestAsJson(validationResult);
                }
            };

            // Clears the credits on the posted return through the calculator and returns the
            // result. The stored record is neither read nor updated.
            Post["/clearcredits"] = o =>
            {
                var model = this.Bind<I480_30ViewModel>();
                var validationResult = this.Validate(model);

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                if (validationResult.IsValid)
                {
                    if (company == null)
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "No company found!",
                            Exception = ""
                        }, HttpStatusCode.BadRequest);
                    }

                    var calculator = new CalculateInformative480_30();
                    var updatedModel = calculator.ClearCredits(this.Map<I480_30NewModel>(model));

                    return Response.AsJson(this.Map<I480_30ViewModel>(updatedModel), HttpStatusCode.OK);
                }
                else
                {
                    return Response.BadRequestAsJson(validationResult);
                }
            };

            // Recalculates Part 1 from the stored return and the payment totals, keeps Part 2 as
            // posted, and saves both.
            Post["/importdetail/part1/"] = o =>
            {
                var model = this.Bind<I480_30ViewModel>();
                var validationResult = this.Validate(model);

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });


                if (validationResult.IsValid)
                {
                    // The stored return is found by the resolved company's id. With no stored
                    // return, the posted model is echoed back with 200.
                    var entity = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

                    if (entity == null)
                        return Response.AsJson(model, HttpStatusCode.OK);

                    // The payment totals saga here is keyed by the posted model's CompanyId, while
                    // the stored return was looked up by the resolved company's id.
                    var paymentsList = Bus.Execute<List<Payment_4806CYearSumationReducer.Result>>(new I480_30CalculateTotalsToDateSaga
                    {
                        CompanyId = model.CompanyId
                    });


                    var calculator = new CalculateInformative480_30();

                    var updatedModel = calculator.CalculateI480_30(this.Map<I480_30NewModel>(entity), paymentsList);
                    // The posted Part 2 replaces the recalculated one, so only Part 1 comes from
                    // the import.
                    updatedModel.Part2 = this.Map<I480_30Part2Model>(model.Part2);

                    entity.Part1 = this.Map<I480_30Part1>(updatedModel.Part1);
                    entity.Part2 = this.Map<I480_30Part2>(model.Part2);

                    // The entity is saved before CalculateTotals runs, so the saved record holds
                    // the imported parts and the totals appear only in the response.
                    Bus.Send(new I480_30SaveCommand() { I480_30 = entity });

                    updatedModel = calculator.CalculateTotals(updatedModel);

                    return Response.AsJson(this.Map<I480_30ViewModel>(updatedModel), HttpStatusCode.OK);
                }
                else
                {
                    // The company check runs only on the invalid path, so it affects which error
                    // comes back and not the import itself.
                    if (company == null)
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "No company found!",
                            Exception = ""
                        }, HttpStatusCode.BadRequest);
                    }

                    return Response.BadRequestAsJson(validationResult);
                }
            };

            // Mirror of the Part 1 import: Part 2 is rebuilt from the stored return and the
            // payment totals, and Part 1 is kept as posted.
            Post["/importdetail/part2/"] = o =>
            {
                var model = this.Bind<I480_30ViewModel>();
                var validationResult = this.Validate(model);

                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                if (validationResult.IsValid)
                {
                    var entity = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

                    if (entity == null)
                        return Response.AsJson(model, HttpStatusCode.OK);

                    var paymentsList = Bus.Execute<List<Payment_4806CYearSumationReducer.Result>>(new I480_30CalculateTotalsToDateSaga
                    {
                        CompanyId = model.CompanyId
                    });

                    var calculator = new CalculateInformative480_30();

                    var updatedModel = calculator.CalculateI480_30(this.Map<I480_30NewModel>(entity), paymentsList);
                    // The response model's CompanyId is replaced with the numeric id taken from
                    // the stored entity's CompanyId.
                    updatedModel.CompanyId = entity.CompanyId.ToNumericId().ToString();

                    entity.Part1 = this.Map<I480_30Part1>(model.Part1);
                    entity.Part2 = this.Map<I480_30Part2>(updatedModel.Part2);

                    // As in the Part 1 import, the save happens before totals are computed, and
                    // only the response carries them.
                    Bus.Send(new I480_30SaveCommand() { I480_30 = entity });

                    updatedModel = calculator.CalculateTotals(updatedModel);

                    return Response.AsJson(this.Map<I480_30ViewModel>(updatedModel), HttpStatusCode.OK);
                }
                else
                {
                    if (company == null)
                    {
                        return Response.AsJson(new ErrorResponse
                                                   {
                                                       Error = "No company found!",
                                                       Exception = ""
                                                   }, HttpStatusCode.BadRequest);
                    }

                    return Response.BadRequestAsJson(validationResult);
                }
            };
            
            // The greedy {id*} segment lets the return id contain slashes, such as a full document
            // id. The filled form comes back as a PDF.
            Get["/pdfForm/{id*}"] = o =>
            {
                bool forceDownload = Request.Query["forceDownload"];

                var model = Bus.Query<I480_30>(new I480_30Query { Id = o.id });
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = $"companies/{Environment.MachineName}/{Convert.ToInt64(o.cid.ToString())}"
                });

                // A return that belongs to another company is rejected. A missing return is not an
                // error and produces a form with no amounts.
                if (model != null && model.CompanyId != company.Id)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Informative return does not exist for this company!",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }

                var application = Bus.Query<Application>(new ApplicationQuery());

                var shouldShowWatermarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                var calculator = new CalculateInformative480_30();
                // Stored returns get their totals recomputed before printing. Otherwise an empty
                // model fills only the company and contact fields.
                var formData = model == null ? new I480_30NewModel() : calculator.CalculateTotals(this.Map<I480_30NewModel>(model));

                var companyInfo = company.AnnualInformation.InformativeReturns;

                // The authorized representative and the preparer are chosen by ids kept in the
                // company's informative return settings. If either is not found, it stays null and
                // its fields on the form are left empty.
                var AuthorizedRepresentative = company.Contacts.FirstOrDefault(x => x.Id == companyInfo.AuthorizedRepresentativeId);
                var Preparer = Bus.Query<List<Preparer>>(new PreparerActiveListQuery()).FirstOrDefault(x => x.Id == companyInfo.Preparer);

                // The name and postal address come from the informative return settings, while the
                // physical address, email, phone and codes come from the company record itself.
                I480_30Pdf pdfProperties = new I480_30Pdf() 
                { 
                    Form = formData,
                    Preparer = Preparer,

                    EIN = company.EIN,
                    Name = companyInfo.CompanyName,
                    PostalAddress = companyInfo.Address,
                    
                    PhysicalAddress = company.PhysicalAddress,

                    Email = company.Email,
                    Phone = company.Phone.PhoneFormat(),
                    IndustrialCodeId = company.IndustrialCodeId.ToString(),
                    NAICSCodeId = company.NAICSCodeId.ToString(),
                    MunicipalCodeId = company.MunicipalCodeId.ToString(),

                    ContactName = AuthorizedRepresentative == null ? null : AuthorizedRepresentative.CompleteName,
                    Title = AuthorizedRepresentative == null ? null : AuthorizedRepresentative.Title,

                    ContactPhone = AuthorizedRepresentative == null ? null : AuthorizedRepresentative.MainPhone,

                    Year = application.Year,

                    SetupPrintDateOnForms = companyInfo.PrintSignatureDate,

                    HasWatermark = shouldShowWatermarks,

                    FormDate = DateTime.UtcNow
                };

                // FormDate defaults to UTC. When the system setup asks for dates on forms, it is
                // replaced with local server time.
                if (application.SystemSetup.PrintDateOnForms)
                {
                    pdfProperties.FormDate = DateTime.Now;
                }

                // The download name uses the company EIN, for example I480_30_660123456.pdf.
                string filename = string.Format("I480_30_{0}.pdf", company.EIN);

                var result = new MemoryStream(Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\480_30.pdf", I480_30PdfMapping.GetMaps(pdfProperties), true, false).PdfData);

                return new FileResponse(() => result, "application/pdf", filename, forceDownload);
            };

        }

    }
}
