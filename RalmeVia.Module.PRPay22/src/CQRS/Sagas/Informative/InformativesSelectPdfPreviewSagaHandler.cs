/*
 * Builds one merged PDF preview for a set of informative returns that share a single type. The
 * handler loads the company and all requested returns of the chosen type, fills each return into
 * its template from the "PDF" folder under the application folder, and stamps DELETED on the
 * qualifying returns. It then merges the pages into one stream. Every switch case follows the same
 * pattern and differs only in entity type, template file and mapping method.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PdfEngine;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Utils;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.PdfMappings;
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative
{
    public class InformativesSelectPdfPreviewSagaHandler : SagaHandler<InformativesSelectPdfPreviewSaga, MemoryStream>
    {
        private readonly IDocumentSession _session;

        public InformativesSelectPdfPreviewSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Every form type is fetched in a single batched Load. The limit is still lifted so
            // that many previews in one session cannot hit the request ceiling.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        /// <summary>
        /// Returns the merged PDF. An InformativeType with no case, or an empty id list, leaves the
        /// list empty before merging.
        /// </summary>
        public override MemoryStream Handle(InformativesSelectPdfPreviewSaga saga)
        {
            // Cargar por clave completa
            var companyKey = _session.GetStringId<Company>(saga.CompanyId);
            // The company is loaded once and shared by the mapping of every form, whatever the
            // case.
            var company = _session.Load<Company>(companyKey);
            
            // Holds one rendered document per form, in the order the batched Load returned them.
            // This becomes the page order of the merged result.
            var pdfs = new List<Byte[]>();

            // Template paths are resolved against the application folder, not the working
            // directory, so they do not depend on where the process was started.
            var formsFolder = Path.Combine(PathHelper.GetApplicationFolder(), "PDF");

            // Only one case runs per request, so all ids in the saga are loaded as the single
            // entity type matching InformativeType.
            switch (saga.InformativeType)
            {
                case InformativeType.I480_6A:

                    // Loads all requested ids in one call rather than one request per form.
                    var formTypes6A = _session.Load<Informative4806A>(saga.InformativeIds);

                    foreach (var form in formTypes6A)
                    {
                        // Each form is rendered separately against the same template, so the
                        // output has one filled copy of the template per form.
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_6A_contractor.pdf"), InformativeMapping.Map6AToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_6B:

                    var formTypes6B = _session.Load<Informative4806B>(saga.InformativeIds);

                    foreach (var form in formTypes6B)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_6B_contractor.pdf"), InformativeMapping.Map6BToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_6C:

                    var formTypes6C = _session.Load<Informative4806C>(saga.InformativeIds);

                    foreach (var form in formTypes6C)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_6C_contractor.pdf"), InformativeMapping.Map6CToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_6D:

                    var formTypes6D = _session.Load<Informative4806D>(saga.InformativeIds);

                    foreach (var form in formTypes6D)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_6D_contractor.pdf"), InformativeMapping.Map6DToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                // Like the other cases, but the template file name carries no "_contractor"
                // suffix. File names must match exactly as written.
                case InformativeType.I480_6G:
                    var formTypes6G = _session.Load<Informative4806G>(saga.InformativeIds);

                    foreach (var form in formTypes6G)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_6g.pdf"), InformativeMapping.Map6GToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_6SP:
                    var formTypes6SP = _session.Load<Informative4806SP>(saga.InformativeIds);

                    foreach (var form in formTypes6SP)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_6sp_contractor.pdf"), InformativeMapping.Map6SPToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7:

                    var formTypes7 = _session.Load<Informative4807>(saga.InformativeIds);

                    foreach (var form in formTypes7)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7_contractor.pdf"), InformativeMapping.Map7ToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7A:

                    var formTypes7A = _session.Load<Informative4807A>(saga.InformativeIds);

                    foreach (var form in formTypes7A)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7A_contractor.pdf"), InformativeMapping.Map7AToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7B:

                    var formTypes7B = _session.Load<Informative4807B>(saga.InformativeIds);

                    foreach (var form in formTypes7B)
                    {
                        // The 7B, 7D and 7G templates also lack the suffix. Changing a template
                        // file name requires changing it here too.
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7B.pdf"), InformativeMapping.Map7BToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7C:

                    var formTypes7C = _session.Load<Informative4807C>(saga.InformativeIds);

                    foreach (var form in formTypes7C)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7C_contractor.pdf"), InformativeMapping.Map7CToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7D:

                    var formTypes7D = _session.Load<Informative4807D>(saga.InformativeIds);

                    foreach (var form in formTypes7D)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7D.pdf"), InformativeMapping.Map7DToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7E:

                    var formTypes7E = _session.Load<Informative4807E>(saga.InformativeIds);

                    foreach (var form in formTypes7E)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7e_contractor.pdf"), InformativeMapping.Map7EToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7F:

                    var formTypes7F = _session.Load<Informative4807F>(saga.InformativeIds);

                    foreach (var form in formTypes7F)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7f_contractor.pdf"), InformativeMapping.Map7FToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
                case InformativeType.I480_7G:

                    var formTypes7G = _session.Load<Informative4807G>(saga.InformativeIds);

                    foreach (var form in formTypes7G)
                    {
                        pdfs.Add(GetPdfData(Path.Combine(formsFolder, "480_7g.pdf"), InformativeMapping.Map7GToPdf(form, company, true).GetMaps(), form));
                    }
                    break;
            }

            // Merges the separate documents into one byte array and wraps it in a new stream for
            // the caller.
            return new MemoryStream(BatchGeneratePdfHelper.MergeSmallBatch(pdfs));
        }

        /// <summary>
        /// Renders one filled form from a template and its field maps, then adds the DELETED
        /// watermark when the form qualifies.
        /// </summary>
        private byte[] GetPdfData(string path, MapDefinitions maps, InformativeReturnBase form)
        {
            byte[] bytes = Generator.Generate(path, maps, true, false).PdfData;
            
            // Marcar como DELETED si tiene número de confirmación Y es de tipo eliminación
            if (!string.IsNullOrWhiteSpace(form.EFileConfirmationNumber) && form.DocumentType == DocumentType.Deleted)
            {
                // Both conditions are required. A deleted form without a confirmation number, or a
                // confirmed form of another type, is returned unmarked.
                bytes = Watermarker.Stamp(bytes, "DELETED", RgbColor.Red, false);
            }
            
            return bytes;
        }
    }
}
