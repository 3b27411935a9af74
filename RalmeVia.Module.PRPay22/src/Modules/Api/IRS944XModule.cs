/*
 * Serves the 944-X correction form over HTTP: it builds new drafts, lists, fetches, saves and
 * deletes forms, and renders them as PDF. Every read and write goes through the shared Bus as
 * queries, commands or sagas. The GET and POST routes pass each form through PrepareModel, which
 * maps the entity to a view model. PrepareModel also attaches the active preparers and resolves
 * which preparer and IRS-authorized contact apply. The two PDF routes fill a template found next
 * to the module assembly, adding a watermark when the licensing saga says to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS944;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class IRS944XModule : NancyModule
    {
        /// <summary>
        /// Maps the entity to a view model and queries active preparers and the owning company, so
        /// each call makes fresh Bus queries. The signer it resolves is written back into the view
        /// model.
        /// </summary>
        private IRS944XModel PrepareModel(IRS944X data)
        {
            var viewModel = this.Map<IRS944X, IRS944XModel>(data);
            viewModel.Preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());
            // Only unsaved forms (empty Id) get preparer defaulting. A saved form keeps the list
            // order and preparer it already has.
            if (string.IsNullOrEmpty(data.Id) && viewModel.Preparers != null)
            {
                // Sorting puts default preparers first by giving them key 0 and all others key 1.
                viewModel.Preparers = viewModel.Preparers.OrderBy(p => p.IsDefaultPreparer ? 0 : 1).ToList();
                // When no preparer is set, or the set id is not in the active list, the first
                // default preparer is chosen. If no preparer is marked default, the existing id
                // stays as it is.
                if (string.IsNullOrEmpty(viewModel.CompanyInformation.PreparerId) || viewModel.Preparers.All(x => x.Id != viewModel.CompanyInformation.PreparerId))
                {
                    var defaultPreparer = viewModel.Preparers.FirstOrDefault(p => p.IsDefaultPreparer);
                    if (defaultPreparer != null)
                    {
                        viewModel.CompanyInformation.PreparerId = defaultPreparer.Id;
                    }
                }
            }
            var company = Bus.Query<Company>(new CompanyQuery
            {
                CompanyId = data.CompanyInformation.Id
            });
            var contacts = company.Contacts;
            // If the stored contact id is empty or matches no company contact, the first contact
            // flagged as IRS-authorized signer is used. Otherwise the contact with that id is
            // used. For example, stored id "c7" with contacts c1 (flagged) and c7 resolves to c7,
            // while a removed "c9" resolves to c1.
            var authorizedSigner = string.IsNullOrEmpty(data.CompanyInformation.IrsAuthorizedContactId) || contacts.All(x => x.Id != data.CompanyInformation.IrsAuthorizedContactId)
                ? contacts.FirstOrDefault(c => c.IsIRSAuthorizedSigner)
                : contacts.FirstOrDefault(c => c.Id == data.CompanyInformation.IrsAuthorizedContactId);

            viewModel.IrsAuthorizedContactName = authorizedSigner == null ? string.Empty : authorizedSigner.CompleteName;
            // Writing null when no signer resolves clears a stale contact id instead of keeping
            // it.
            viewModel.CompanyInformation.IrsAuthorizedContactId = authorizedSigner == null ? null : authorizedSigner.Id;
            return viewModel;
        } 

        public IRS944XModule() : base(RoutesConfig.Instance.ApiIRS944X)
        {
            // Builds a new unsaved 944-X draft for the application year and returns it as JSON.
            // Nothing is saved here.
            Get["/forYear"] = _ =>
            {
                var id = (string)Request.Query["companyId"];
                var application = Bus.Query<Application>(new ApplicationQuery());
                // The application year is stored as a string, so int.Parse throws if it is not
                // numeric.
                var year = int.Parse(application.Year);
                var savedData = Bus.Query<IRS944X>(new IRS944XQuery
                {
                    CompanyId = id,
                    Year = year
                });
                // When no 944-X exists for this company and year, the draft is seeded from the
                // matching 944. It returns 404 only when neither form exists.
                if (savedData == null)
                {
                    //Get data from closest 944 if exists
                    var closest944 = Bus.Query<IRS944>(new IRS944Query
                    {
                        CompanyId = id,
                        Year = year
                    });
                    if (closest944 == null)
                    {
                        return HttpStatusCode.NotFound;
                    }

                    savedData = IRS944X.CreateNewBasedOn(closest944);
                }
                else
                {
                    // An existing 944-X is not returned as is. A new form built from it is
                    // returned, so the client edits a fresh correction.
                    savedData = IRS944X.CreateNewBasedOn(savedData);
                }
                var model = PrepareModel(savedData);
                // The discovery date defaults to today in ISO form, e.g. "yyyy-MM-dd" gives
                // 2024-03-05 style text.
                model.DateWhenErrorsDiscovered = DateTime.Now.ToString("yyyy-MM-dd");
                // A missing SystemSetup is treated as false rather than failing.
                model.CompanyInformation.PrintDateOnForms = application.SystemSetup != null && application.SystemSetup.PrintDateOnForms;
                return Response.AsJson(model, HttpStatusCode.OK);
            };

            // With a non-blank "id" query value this returns that single prepared form, or 404.
            // Otherwise it returns the list for "companyId".
            Get["/"] = _ =>
            {
                var id = (string) Request.Query["companyId"];
                var exists = (string) Request.Query["id"];

                if (!string.IsNullOrWhiteSpace(exists))
                {
                    var form = Bus.Query<IRS944X>(new IRS944XQuery
                    {
                        Id = exists
                    });
                    if (form == null)
                        return HttpStatusCode.NotFound;

                    var data = PrepareModel(form);
                    return Response.AsJson(data, HttpStatusCode.OK);
                }
                var list = Bus.Query<List<IRS944XListModel>>(new IRS944XListQuery
                {
                    CompanyId = id
                });
                return Response.AsJson(list, HttpStatusCode.OK);
            };

            Post["/"] = _ =>
            {
                var id = (string)Request.Query["companyId"];
                var form = this.Bind<IRS944XModel>();
                var module = this.Map<IRS944XModel, IRS944X>(form);
                // A missing companyId query value or a failed mapping returns 400 before anything
                // is changed.
                if (id == null || module == null)
                {
                    return HttpStatusCode.BadRequest;
                }
                // Clears the answers that belong to the other process type. This keeps
                // adjustment-only flags off claims and claim-only flags off adjustments.
                if (module.Process == IRS944XProcessType.Adjustment)
                {
                    module.HasReturnedExcess = false;
                    module.HasWrittenPermissionFromAffectedEmployees = false;
                    module.ClaimCorrespondsToEmployerPortion = false;
                    module.ClaimIsForUnretainedSSorMC = false;
                }
                else if (module.Process == IRS944XProcessType.Claim)
                {
                    module.HaveReturnedTaxAmountsToEmployees = false;
                    module.AdjustmentsOnlyApplyToEmployerPortion = false;
                    module.AdjustmentIsForUnretainedSSOrMC = false;
                }
                // Correcting only underreported amounts clears all seven certification flags from
                // both processes, whatever Process was chosen.
                if (module.IsOnlyCorrectingUnderreportedAmounts)
                {
                    module.HaveReturnedTaxAmountsToEmployees = false;
                    module.AdjustmentsOnlyApplyToEmployerPortion = false;
                    module.AdjustmentIsForUnretainedSSOrMC = false;
                    module.HasReturnedExcess = false;
                    module.HasWrittenPermissionFromAffectedEmployees = false;
                    module.ClaimCorrespondsToEmployerPortion = false;
                    module.ClaimIsForUnretainedSSorMC = false;
                } 
                // PrepareModel is run here only to resolve the authorized contact, so the saved
                // entity stores the resolved id. The second call after saving builds the response.
                module.CompanyInformation.IrsAuthorizedContactId = PrepareModel(module).CompanyInformation.IrsAuthorizedContactId;
                Bus.Send(new IRS944XSaveCommand{IRS944X = module});
                return Response.AsJson(PrepareModel(module), HttpStatusCode.OK);
            };

            // Renders the filled form for the "id" query value. It falls back to the company's
            // form for the application year.
            Get["/pdf"] = _ =>
            {
                var id = (string)Request.Query["companyId"];
                var savedId = (string)Request.Query["id"];
                // The cast reads the "forceDownload" query value, which FileResponse uses to
                // decide how the file is delivered.
                var forceDownload = (bool)Request.Query["forceDownload"];

                var application = Bus.Query<Application>(new ApplicationQuery());
                var company = Bus.Query<Company>(new CompanyQuery
                {
                    CompanyId = id
                }); 

                var form = Bus.Query<IRS944X>(new IRS944XQuery
                {
                    Id = savedId
                });

                // An unknown or missing saved id falls back to the company/year form. If that is
                // also absent, a JSON bad request with a no-data message in the configured
                // language is returned.
                if (form == null)
                {
                    form = Bus.Query<IRS944X>(new IRS944XQuery
                    {
                        CompanyId = id,
                        Year = int.Parse(application.Year)
                    });
                    if (form == null)
                    {
                        return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));
                    }
                }

                // A company that cannot be found also yields 400. The form check here repeats what
                // was already handled above.
                if (company == null || form == null)
                {
                    return HttpStatusCode.BadRequest;
                }

                var shouldShowWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                // IRSContact is the company contact whose id matches the form's stored contact, or
                // null if none matches. Preparer is looked up by the stored preparer id.
                var pdfDto = new IRS944XPdf
                {
                    Data = form,
                    IRSContact = company.Contacts.FirstOrDefault(x => x.Id == form.CompanyInformation.IrsAuthorizedContactId),
                    Preparer = Bus.Query<Preparer>(new PreparerQuery
                    {
                        Id = form.CompanyInformation.PreparerId
                    }),
                    HasWatermark = shouldShowWatermark
                };
                // The download name combines EIN, quarter and year, giving names such as
                // 944XPR_<EIN>_Q<quarter>_<year>.pdf.
                var fileName = $"944XPR_{company.EIN}_Q{form.Quarter}_{form.Year}.pdf";

                // Only the English language setting selects 944X.pdf. Any other language id
                // selects 944Xsp.pdf.
                var templateName = application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English
                    ? @"\Pdf\944X.pdf"
                    : @"\Pdf\944Xsp.pdf";
                // The template path is the directory of the executing module assembly plus the
                // relative template name. The maps from IRS944XPdfMapping fill the fields from
                // pdfDto.
                var pdfStream = PdfEngine.Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + templateName, IRS944XPdfMapping.GetMaps(pdfDto), true, false);

                var stream = new System.IO.MemoryStream(pdfStream.PdfData);
                return new FileResponse(() => stream, "application/pdf", fileName, forceDownload);
            };

            // Returns the empty form, and this route always uses the 944Xsp.pdf template. With a
            // watermark, the template is rendered through the watermark mapping. Without one, the
            // template bytes are sent unchanged.
            Get["/blankpdf"] = _ =>
            {
                bool forceDownload = (bool)Request.Query["forceDownload"];

                var shouldShowWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                if (shouldShowWatermark)
                {
                    var pdfDto = new WatermarkEmptyPdf
                    {
                        HasWatermark = true
                    };
                    var pdfStream = PdfEngine.Generator.Generate(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\944Xsp.pdf", WatermarkEmptyPdfMapping.GetMaps(pdfDto), true, false);

                    var stream = new System.IO.MemoryStream(pdfStream.PdfData);
                    return new FileResponse(() => stream, "application/pdf", "944XPR_blank.pdf", forceDownload);
                }
                else
                {
                    // The file is read inside the delegate, so the disk read happens when the
                    // response stream is requested.
                    return new FileResponse(() =>
                    {
                        return new System.IO.MemoryStream(System.IO.File.ReadAllBytes(System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\944Xsp.pdf"));
                    }, "application/pdf", "944XPR_blank.pdf", forceDownload);
                }
            };

            Post["/delete/"] = _ =>
            {
                // Only each bound item's Id is used, with one delete command sent per item. An
                // empty list sends nothing and still returns 200.
                var items = this.Bind<List<IRS944X>>();
                items.ForEach((x) =>
                {
                    Bus.Send(new IRS944XDeleteCommand()
                    {
                        Id = x.Id
                    });
                });
                return HttpStatusCode.OK;
            };
        }
    }
}
