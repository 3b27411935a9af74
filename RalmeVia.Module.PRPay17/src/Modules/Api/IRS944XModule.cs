/*
 * Serves the correction form through an HTTP module mounted at a configured route: it starts a new
 * form for the current application year, fetches one form or lists a company's forms, saves edits,
 * renders filled or blank PDFs, and deletes in bulk. Every read and write goes through the Bus as
 * queries, commands or a saga. PrepareModel is shared by the fetch, start and save endpoints, so
 * each JSON response carries the preparer list and a resolved contact. PDFs are filled from one
 * template file in a Pdf folder beside the module's assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Data.Queries;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class IRS944XModule : NancyModule
    {
        /// <summary>
        /// Maps the entity to the view model, attaches the active preparers and resolves the
        /// authorized contact. Default preparer selection runs only for unsaved forms, that is,
        /// when Id is null or empty.
        /// </summary>
        private IRS944XModel PrepareModel(IRS944X data)
        {
            var viewModel = this.Map<IRS944X, IRS944XModel>(data);
            viewModel.Preparers = Bus.Query<List<Preparer>>(new PreparerActiveListQuery());

            if (string.IsNullOrEmpty(data.Id) && viewModel.Preparers != null)
            {
                // OrderBy is a stable sort, so default preparers move to the front and the rest
                // keep their query order; for example [A, B(default), C] becomes [B, A, C].
                viewModel.Preparers = viewModel.Preparers.OrderBy(p => p.IsDefaultPreparer ? 0 : 1).ToList();
                // Replaces the preparer only when none is set or the stored one is no longer
                // active. For example, a stored "p9" that is missing from the list becomes the
                // default's id; if no preparer is flagged as default, the stored value stays.
                if (string.IsNullOrEmpty(viewModel.CompanyInformation.PreparerId) || viewModel.Preparers.All(x => x.Id != viewModel.CompanyInformation.PreparerId))
                {
                    var defaultPreparer = viewModel.Preparers.FirstOrDefault(p => p.IsDefaultPreparer);
                    if (defaultPreparer != null)
                    {
                        viewModel.CompanyInformation.PreparerId = defaultPreparer.Id;
                    }
                }
            }

            var contacts =
                Bus.Query<Company>(new CompanyQuery {CompanyId = data.CompanyInformation.Id}).Contacts;

            // The stored contact id wins when it still matches one of the company's contacts;
            // otherwise the first contact flagged as authorized signer is used. If neither exists,
            // irsContact is null.
            var irsContact =
                     string.IsNullOrEmpty(data.CompanyInformation.IrsAuthorizedContactId) || contacts.All(x => x.Id != data.CompanyInformation.IrsAuthorizedContactId)
                         ? contacts.FirstOrDefault(c => c.IsIRSAuthorizedSigner)
                         : contacts.FirstOrDefault(c => c.Id == data.CompanyInformation.IrsAuthorizedContactId);

            viewModel.IrsAuthorizedContactName = irsContact == null ? string.Empty : irsContact.CompleteName;
            // Overwrites the id so that it matches the name shown: an empty name pairs with a null
            // id, never with a stale id.
            viewModel.CompanyInformation.IrsAuthorizedContactId = irsContact == null ? null : irsContact.Id;

            return viewModel;
        }

        public IRS944XModule()
            : base(RoutesConfig.Instance.ApiIRS944X)
        {
            // The year comes from the application settings, not from the request. An existing
            // correction for that company and year is preferred and the base form is the fallback;
            // if neither exists the result is 404. In both cases a fresh form is derived from the
            // record that was found, rather than returning that record.
            Get["/forYear"] = _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    var year = Int32.Parse(application.Year);
                    var data = Bus.Query<IRS944X>(new IRS944XQuery { CompanyId = companyId, Year = year });
                    IRS944X emptyModel;

                    if (data == null)
                    {
                        var irs944 = Bus.Query<IRS944>(new IRS944Query { CompanyId = companyId, Year = year });
                        if (irs944 == null)
                            return HttpStatusCode.NotFound;

                        emptyModel = IRS944X.CreateNewBasedOn(irs944);
                    }
                    else
                    {
                        emptyModel = IRS944X.CreateNewBasedOn(data);
                    }

                    var model = PrepareModel(emptyModel);
                    // Today's local date, formatted as year-month-day, prefills the discovery date
                    // on every new form.
                    model.DateWhenErrorsDiscovered = DateTime.Now.ToString("yyyy-MM-dd");
                    // Falls back to false when the application has no system setup.
                    model.CompanyInformation.PrintDateOnForms = application.SystemSetup != null && application.SystemSetup.PrintDateOnForms;
                    
                    return Response.AsJson(model);
                };

            // A non-blank id returns one prepared form, or 404 if it is missing. A blank or
            // whitespace-only id returns the company's summary list instead.
            Get["/"] = _ =>
                {
                    var companyId = (string) Request.Query["companyId"];
                    var id = (string) Request.Query["id"];

                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        var irs944X = Bus.Query<IRS944X>(new IRS944XQuery { Id = id });
                        if (irs944X == null)
                            return HttpStatusCode.NotFound;

                        return Response.AsJson(PrepareModel(irs944X));
                    }

                    return Response.AsJson(Bus.Query<List<IRS944XListModel>>(new IRS944XListQuery { CompanyId = companyId }));
                };

            // Binds the posted view model and maps it back to an entity. The request is rejected
            // when the companyId query value is absent or the mapping yields null.
            Post["/"] = _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var model = this.Bind<IRS944XModel>();
                    var form = this.Map<IRS944XModel, IRS944X>(model);

                    if (companyId == null || form == null)
                    {
                        return HttpStatusCode.BadRequest;
                    }

                    // Clears the answers that belong to the process not chosen. Adjustment clears
                    // the four claim-side flags and Claim clears the three adjustment-side flags;
                    // any other process value leaves all of them as posted.
                    switch (form.Process)
                    {
                        case IRS944XProcessType.Adjustment:
                            form.HasReturnedExcess = false;
                            form.HasWrittenPermissionFromAffectedEmployees = false;
                            form.ClaimCorrespondsToEmployerPortion = false;
                            form.ClaimIsForUnretainedSSorMC = false;
                            break;
                        case IRS944XProcessType.Claim:
                            form.HaveReturnedTaxAmountsToEmployees = false;
                            form.AdjustmentsOnlyApplyToEmployerPortion = false;
                            form.AdjustmentIsForUnretainedSSOrMC = false;
                            break;
                    }

                    // Runs after the switch, so a form that only corrects underreported amounts
                    // has all seven adjustment and claim flags cleared, whatever process was
                    // chosen.
                    if (form.IsOnlyCorrectingUnderreportedAmounts)
                    {
                        form.HaveReturnedTaxAmountsToEmployees = false;
                        form.AdjustmentsOnlyApplyToEmployerPortion = false;
                        form.AdjustmentIsForUnretainedSSOrMC = false;
                        form.HasReturnedExcess = false;
                        form.HasWrittenPermissionFromAffectedEmployees = false;
                        form.ClaimCorrespondsToEmployerPortion = false;
                        form.ClaimIsForUnretainedSSorMC = false;
                    }
                    
                    // The save command is sent first, and the response is then rebuilt from the
                    // same form through PrepareModel, so preparer and contact resolution are
                    // applied again.
                    Bus.Send(new IRS944XSaveCommand { IRS944X = form });
                    return Response.AsJson(PrepareModel(form));
                };

            // Looks the form up by id first. When that finds nothing, it tries the current
            // application year for the company and returns a no-data message in the configured
            // language if that also fails.
            Get["/pdf"] = _ =>
                               {
                                   var companyId = (string) Request.Query["companyId"];
                                   var id = (string) Request.Query["id"];
                                   bool forceDownload = (bool) Request.Query["forceDownload"];

                                   var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});
                                   var form = Bus.Query<IRS944X>(new IRS944XQuery {Id = id});

                                   if (form == null)
                                   {
                                       var application = Bus.Query<Application>(new ApplicationQuery());
                                       form = Bus.Query<IRS944X>(new IRS944XQuery { CompanyId = companyId, Year = Int32.Parse(application.Year) });
                                       if(form == null)
                                            return
                                                Response.BadRequestAsJson(
                                                    MessageHelper.NoData(
                                                        application.SystemSetup.Preferences.LanguageId));
                                   }
                                   
                                   // A missing company still yields a plain BadRequest here, even
                                   // when a form was found.
                                   if (company == null || form == null)
                                   {
                                       return
                                           HttpStatusCode.BadRequest;
                                   }

                                   // The watermark flag is decided per request by the saga for the
                                   // current module's name, and it is copied into the view model
                                   // that the mapping reads.
                                   var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                                   
                                   var viewModel = new IRS944XPdf
                                                       {
                                                           Data = form, 
                                                           IRSContact = company.Contacts.FirstOrDefault(x=>x.Id == form.CompanyInformation.IrsAuthorizedContactId), 
                                                           Preparer = Bus.Query<Preparer>(new PreparerQuery {Id = form.CompanyInformation.PreparerId}),
                                                           HasWatermark = hasWatermark
                                                       };

                                   string path = Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\944Xsp.pdf";
                                   // The download name combines EIN, quarter and year; for
                                   // example, quarter 1 gives "944XPR_{EIN}_Q1_{Year}.pdf".
                                   var fileName = string.Format("944XPR_{0}_Q{1}_{2}.pdf", company.EIN, form.Quarter, form.Year);
                                   var pdfOutput = PdfEngine.Generator.Generate(path, IRS944XPdfMapping.GetMaps(viewModel), true, false);
                                   // The generated bytes are wrapped once, and the response's
                                   // stream factory returns that same stream instance.
                                   var memStream = new MemoryStream(pdfOutput.PdfData);

                                   return new FileResponse(() => memStream, "application/pdf", fileName, forceDownload);
                               };

            // With a watermark, the template is rendered through the watermark-only mapping.
            // Without one, the template file's bytes are returned unchanged, under the same
            // download name in both cases.
            Get["/blankpdf"] = _ =>
                                  {
                                      bool forceDownload = (bool)Request.Query["forceDownload"];

                                      var hasWatermark = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                                      if (hasWatermark)
                                      {
                                          var model = new WatermarkEmptyPdf { HasWatermark = true };
                                          string path = Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\944Xsp.pdf";
                                          var fileName = "944XPR_blank.pdf";
                                          var pdfOutput = PdfEngine.Generator.Generate(path, WatermarkEmptyPdfMapping.GetMaps(model), true, false);
                                          var memStream = new MemoryStream(pdfOutput.PdfData);
                                          return new FileResponse(() => memStream, "application/pdf", fileName, forceDownload);
                                      }

                                      // The file is read inside the factory, so the template is
                                      // read from disk when the response asks for the stream, not
                                      // when the route runs.
                                      return new FileResponse(() =>
                                      new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) +
                                                                            "\\Pdf\\944Xsp.pdf")), "application/pdf",
                                                                            "944XPR_blank.pdf", forceDownload);
                                  };

            // Sends one delete command per bound item, and only each item's Id is used. An empty
            // list sends nothing, and OK is returned without checking the command results.
            Post["/delete/"] = _ =>
                               {
                                   this.Bind<List<IRS944X>>().ForEach(x => Bus.Send(new IRS944XDeleteCommand {Id = x.Id}));
                                   return HttpStatusCode.OK;
                               };
        }
    }
}
