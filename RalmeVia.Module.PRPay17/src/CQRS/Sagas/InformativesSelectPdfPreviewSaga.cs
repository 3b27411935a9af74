/*
 * Builds one merged PDF preview of selected informative returns of a single type for a company.
 * The handler loads the company and, for the requested type, every informative by id in one batch.
 * It fills that type's PDF template from the application's PDF folder with field maps from the
 * type-specific mapping classes, and passes each result through GetPdfData for watermarking. All
 * generated documents are merged in the order they were added and returned as one MemoryStream.
 */
using FluentValidation;
using RalmeVia.Data;
using PdfEngine;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.PdfMappings;
using Raven.Client;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class InformativesSelectPdfPreviewSaga : ISaga
    {
        public string CompanyId { get; set; }
        public List<string> InformativeIds { get; set; }
        public InformativeType InformativeType { get; set; }
    }

    public class InformativesSelectPdfPreviewSagaHandler : SagaHandler<InformativesSelectPdfPreviewSaga, MemoryStream>
    {
        private readonly IDocumentSession _session;

        public InformativesSelectPdfPreviewSagaHandler(IDocumentSession session)
        {
            this._session = session;
            // Removes RavenDB's per-session request cap for this session, which otherwise throws
            // once the session exceeds its allowed number of calls.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override MemoryStream Handle(InformativesSelectPdfPreviewSaga saga)
        {
            // The incoming id is converted to the Company document id; the same company is passed
            // to every mapping call.
            var companyId = _session.GetStringId<RalmeVia.Module.PRPay17.Data.Entities.Company>(saga.CompanyId);
            var company = _session.Load<RalmeVia.Module.PRPay17.Data.Entities.Company>(companyId);
            var pdfData = new List<Byte[]>();
            // Templates are read from a PDF folder under the application folder, and each case
            // below picks its file by name.
            var directory = Path.Combine(PathHelper.GetApplicationFolder(), "PDF");
            // Each case loads the ids as its own informative class and maps them with the matching
            // Map*ToPdf and *PdfMapping pair. Most cases use a "_contractor" template, while
            // 480_7B and 480_7D use templates without that suffix.
            switch (saga.InformativeType)
            {
                case InformativeType.I480_6A:
                    foreach (Informative4806A informative in _session.Load<Informative4806A>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_6A_contractor.pdf"), I480_6APdfMapping.GetMaps(InformativeMapping.Map6AToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_6B:
                    foreach (Informative4806B informative in _session.Load<Informative4806B>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_6B_contractor.pdf"), I480_6BPdfMapping.GetMaps(InformativeMapping.Map6BToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_6C:
                    foreach (Informative4806C informative in _session.Load<Informative4806C>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_6C_contractor.pdf"), I480_6CPdfMapping.GetMaps(InformativeMapping.Map6CToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_6D:
                    foreach (Informative4806D informative in _session.Load<Informative4806D>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_6D_contractor.pdf"), I480_6DPdfMapping.GetMaps(InformativeMapping.Map6DToPdf(informative, company, true)), informative));

                    }
                    break;
                case InformativeType.I480_7:
                    foreach (Informative4807 informative in _session.Load<Informative4807>(saga.InformativeIds))
                    {
                        pdfData.Add(                        GetPdfData(Path.Combine(directory, "480_7_contractor.pdf"), I480_7PdfMapping.GetMaps(InformativeMapping.Map7ToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_7A:
                    foreach (Informative4807A informative in _session.Load<Informative4807A>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_7A_contractor.pdf"), I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_7B:
                    foreach (Informative4807B informative in _session.Load<Informative4807B>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_7B.pdf"), I480_7BPdfMapping.GetMaps(InformativeMapping.Map7BToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_7C:
                    foreach (Informative4807C informative in _session.Load<Informative4807C>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_7C_contractor.pdf"), I480_7CPdfMapping.GetMaps(InformativeMapping.Map7CToPdf(informative, company, true)), informative));
                    }
                    break;
                case InformativeType.I480_7D:
                    foreach (Informative4807D informative in _session.Load<Informative4807D>(saga.InformativeIds))
                    {
                        pdfData.Add(GetPdfData(Path.Combine(directory, "480_7D.pdf"), I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative, company, true)), informative));
                    }
                    break;
            }

            // With no ids, or a type that matches no case, the list is still empty when it is
            // handed to MergeSmallBatch.
            return new MemoryStream(BatchGeneratePdfHelper.MergeSmallBatch(pdfData));
        }

        /// <summary>
        /// Fills the template at path with the field maps and returns the bytes. A red "DELETED"
        /// stamp is added only when the form has an e-file confirmation number and its DocumentType
        /// is Deleted. A deleted form that was never e-filed, or a filed form of any other type, is
        /// returned unstamped.
        /// </summary>
        private Byte[] GetPdfData(string path, MapDefinitions maps, InformativeReturnBase form)
        {
            var result = Generator.Generate(path, maps, true);
            var pdfData = result.PdfData;
            if (!string.IsNullOrWhiteSpace(form.EFileConfirmationNumber))
            {
                if (form.DocumentType == DocumentType.Deleted)
                {
                    pdfData = Watermarker.Stamp(pdfData, "DELETED", RgbColor.Red, false);
                }
            }
            return pdfData;
        }



    }
}
