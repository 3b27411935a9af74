/*
 * Serves the HTTP API for 941-X correction forms through the simplyCQRS bus: building a new
 * correction for a quarter, listing, loading, saving, deleting, and producing filled or blank
 * PDFs. Each read or write is a bus query or command. PrepareModel is the shared step that turns a
 * stored form into the view model returned by the load, new-form and save routes. It fills in the
 * active preparers and settles which preparer and IRS-authorised contact the form uses. Saving
 * calls it before the save command and again to build the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;
using PdfGenerator = PdfEngine.Generator;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Routes are registered in the constructor under the base path taken from RoutesConfig.
    /// </summary>
    public class IRS941XModule : NancyModule
    {
        /// <summary>
        /// Builds the response model from a form entity and queries the bus for preparers and the
        /// company's contacts on every call.
        /// </summary>
        private IRS941XModel PrepareModel(IRS941X data)
        {
            var viewModel = this.Map<IRS941X, IRS941XModel>(data);

            viewModel.Preparers = simplyCQRS.Bus.Query(new PreparerActiveListQuery());

            // Only forms without an Id get a default preparer. Ordering is stable, so [A,
            // B(default), C] becomes [B, A, C].
            if (string.IsNullOrEmpty(data.Id) && viewModel.Preparers != null)
            {
                viewModel.Preparers = viewModel.Preparers
                    .OrderBy(p => p.IsDefaultPreparer ? 0 : 1)
                    .ToList();

                // Initialize preparer with default one
                if (string.IsNullOrEmpty(viewModel.CompanyInformation.PreparerId) || viewModel.Preparers.All(x => x.Id != viewModel.CompanyInformation.PreparerId))
                {
                    // If no active preparer is flagged default, the existing PreparerId is left as
                    // it was.
                    var defaultPreparer = viewModel.Preparers.FirstOrDefault(p => p.IsDefaultPreparer);
                    if (defaultPreparer != null)
                    {
                        viewModel.CompanyInformation.PreparerId = defaultPreparer.Id;
                    }
                }

            }

            // The company is loaded along with its contacts here because on the SAVE below, the
            // CompanyInformation.IrsAuthorizedContactId holds the ID passed from the UI instead of
            // the auto populated authorized contact. Only the mapping to the model was getting the correct contact, leaving the id wrong for storing
            // and transfering the contact for the queries (data.CompanyInformation.IrsAuthorizedContactId was incorrect)
            var contacts = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = data.CompanyInformation.Id }).Contacts;

            // Keeps the stored contact only if it is among the company's contacts. An empty or
            // unknown id falls back to the first contact marked as IRS authorised signer.
            var authorizedContact =
                string.IsNullOrEmpty(data.CompanyInformation.IrsAuthorizedContactId) ||
                contacts.All(x => x.Id != data.CompanyInformation.IrsAuthorizedContactId)
                    ? contacts.FirstOrDefault(c => c.IsIRSAuthorizedSigner)
                    : contacts.FirstOrDefault(c => c.Id == data.CompanyInformation.IrsAuthorizedContactId);
            // When no contact qualifies, the name becomes empty and the id becomes null, so a
            // later save clears any stale id.
            viewModel.IrsAuthorizedContactName = authorizedContact == null ? string.Empty : authorizedContact.CompleteName;
            viewModel.CompanyInformation.IrsAuthorizedContactId = authorizedContact == null ? null : authorizedContact.Id;

            return viewModel;
        }

        public IRS941XModule() : base(RoutesConfig.Instance.ApiIRS941X)
        {
            // ReSharper disable once UnusedParameter.Local
            Get["/forQuarter/{quarter}"] = o =>
            {
                var companyId = (string)Request.Query["companyId"];

                // The company's existing 941-X for the quarter is preferred as the source. The
                // quarter's 941 is only used when no 941-X exists.
                var query1 = new IRS941XQuery { CompanyId = companyId, Quarter = o.quarter };
                var data = simplyCQRS.Bus.Query<IRS941X>(query1);

                if (data == null)
                {
                    var query2 = new IRS941Query { CompanyId = companyId, Quarter = o.quarter };
                    var form941 = simplyCQRS.Bus.Query(query2);

                    // With neither form for the quarter, there is nothing to correct from, so the
                    // route returns 404.
                    if (form941 == null) return HttpStatusCode.NotFound;

                    data = IRS941X.CreateNewBasedOn(form941);
                }
                else
                {
                    // Either branch returns a form created from the source rather than the stored
                    // record itself.
                    data = IRS941X.CreateNewBasedOn(data);
                }

                var model = this.PrepareModel(data);
                // Stamped as year-month-day text from the server's local clock each time a new
                // correction is prepared.
                model.DateWhenErrorsDiscovered = DateTime.Now.ToString("yyyy-MM-dd");

                var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                // Defaults to false when the application has no SystemSetup.
                model.CompanyInformation.PrintDateOnForms = (application.SystemSetup != null && application.SystemSetup.PrintDateOnForms);

                return Response.AsJson(model);
            };

            Get["/list"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var list = simplyCQRS.Bus.Query<List<IRS941XListModel>>(new IRS941XListQuery { CompanyId = companyId });

                return Response.AsJson(list);
            };

            Get["/"] = _ =>
            {
                var id = (string)Request.Query["id"];

                // The id comes from the query string, and the loaded form goes through
                // PrepareModel like every other returned form.
                return Response.AsJson(this.PrepareModel(simplyCQRS.Bus.Query<IRS941X>(new IRS941XByIdQuery { Id = id })));
            };

            Post["/"] = _ =>
            {
                var entity = this.Bind<IRS941XModel>();
                var data = this.Map<IRS941XModel, IRS941X>(entity);

                // companyId is only checked for presence. The lock check uses the company id
                // carried in the posted form.
                if ((string)Request.Query["companyId"] == null || data == null) return HttpStatusCode.BadRequest;

                var formQuarterLocked = simplyCQRS.Bus.Query(new CompanyQuarterLockedStatusQuery() { CompanyId = entity.CompanyInformation.Id, Quarter = entity.Quarter });
                // A locked quarter rejects the save before any field is changed.
                if (formQuarterLocked)
                {
                    return Response.BadRequestAsJson("Quarter is locked.");
                }

                // Clears the answers that belong to the other process: Adjustment clears the four
                // claim flags, and Claim clears the three adjustment flags. Any other process
                // value leaves all of them.
                switch (data.Process)
                {
                    case IRS941XProcessType.Adjustment:
                        data.HasReturnedExcess = false;
                        data.HasWrittenPermissionFromAffectedEmployees = false;
                        data.ClaimCorrespondsToEmployerPortion = false;
                        data.ClaimIsForUnretainedSSorMC = false;
                        break;
                    case IRS941XProcessType.Claim:
                        data.HaveReturnedTaxAmountsToEmployees = false;
                        data.AdjustmentsOnlyApplyToEmployerPortion = false;
                        data.AdjustmentIsForUnretainedSSOrMC = false;
                        break;
                }

                // Correcting only underreported amounts clears all seven flags whatever the
                // process is, overriding the switch above.
                if (data.IsOnlyCorrectingUnderreportedAmounts)
                {
                    data.HaveReturnedTaxAmountsToEmployees = false;
                    data.AdjustmentsOnlyApplyToEmployerPortion = false;
                    data.AdjustmentIsForUnretainedSSOrMC = false;
                    data.HasReturnedExcess = false;
                    data.HasWrittenPermissionFromAffectedEmployees = false;
                    data.ClaimCorrespondsToEmployerPortion = false;
                    data.ClaimIsForUnretainedSSorMC = false;
                }

                // The authorised signer is resolved before saving so the stored id matches the
                // contact shown and used for later PDFs.
                data.CompanyInformation.IrsAuthorizedContactId = this.PrepareModel(data).CompanyInformation.IrsAuthorizedContactId;

                // The response is rebuilt from the same entity after sending the command, so it
                // reflects the values that were sent to be saved.
                simplyCQRS.Bus.Send(new IRS941XSaveCommand { IRS941X = data });

                return Response.AsJson(this.PrepareModel(data));
            };

            Get["/pdf"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var id = (string)Request.Query["id"];
                // forceDownload must be present in the query and convertible to bool for this
                // cast.
                var forceDownload = (bool)Request.Query["forceDownload"];
                var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                var form = simplyCQRS.Bus.Query<IRS941X>(new IRS941XByIdQuery { Id = id });

                // A missing form gets a no-data message in the language set in the system
                // preferences.
                if (form == null)
                {
                    var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                    return Response.BadRequestAsJson(MessageHelper.NoData(application.SystemSetup.Preferences.LanguageId));
                }
                if (company == null || form == null)
                {
                    return HttpStatusCode.BadRequest;
                }

                // The watermark decision comes from a saga keyed by the current module's name.
                var hasWatermark = simplyCQRS.Bus.Execute(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });

                // The contact is matched by the stored authorised-contact id, so IRSContact is
                // null when that id is not among the company's contacts.
                var data = new IRS941XPdf
                {
                    Data = form,
                    IRSContact = company.Contacts.FirstOrDefault(x => x.Id == form.CompanyInformation.IrsAuthorizedContactId),
                    Preparer = simplyCQRS.Bus.Query(new PreparerQuery { Id = form.CompanyInformation.PreparerId }),
                    HasWatermark = hasWatermark
                };

                // The file name combines the company EIN with the form's quarter and year.
                var pdfFileName = $"941XPR_{company.EIN}_Q{form.Quarter}_{form.Year}.pdf";

                // Fills the 941XPR template stored in the Pdf folder beside the module's assembly,
                // using the field maps built from the form data.
                var file = PdfGenerator.Generate(
                    Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\941XPR.pdf",
                    IRS941XPdfMapping.GetMaps(data),
                    true,
                    false);

                // The generated bytes are wrapped in a stream that the FileResponse factory hands
                // back when the response is written.
                var memory = new MemoryStream(file.PdfData);

                return new FileResponse(() => memory, "application/pdf", pdfFileName, forceDownload);
            };

            Get["/pdfblank"] = _ =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];

                var hasWatermark = simplyCQRS.Bus.Execute(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
                // With a watermark, the blank template is regenerated through the watermark
                // mapping. Without one, the template file is served byte for byte.
                if (hasWatermark)
                {
                    var data = new WatermarkEmptyPdf
                    {
                        HasWatermark = hasWatermark
                    };

                    var file = PdfGenerator.Generate(
                        Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\941XPR.pdf",
                        WatermarkEmptyPdfMapping.GetMaps(data),
                        true,
                        false);

                    var memory = new MemoryStream(file.PdfData);
                    return new FileResponse(() => memory, "application/pdf", "941XPR_blank.pdf", forceDownload);
                }
                else
                {
                    return new FileResponse(() => new MemoryStream(File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + @"\Pdf\941XPR.pdf")), "application/pdf", "941XPR_blank.pdf", forceDownload);
                }
            };

            Post["/delete/"] = _ =>
            {
                // Only each item's Id is used, and one delete command is sent per item. An empty
                // list sends nothing and still returns 200.
                var data = this.Bind<List<IRS941X>>();

                data.ForEach(x => simplyCQRS.Bus.Send(new IRS941XDeleteCommand { Id = x.Id }));

                return HttpStatusCode.OK;
            };
        }
    }
}
