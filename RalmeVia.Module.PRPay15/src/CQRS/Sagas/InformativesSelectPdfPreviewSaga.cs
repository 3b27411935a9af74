/*
 * Renders a chosen set of informatives of one type into a single merged PDF for on-screen preview.
 * Handle loads the company, then the switch picks the template file and the
 * PdfMapping/InformativeMapping pair that match the informative type. It loads the requested
 * documents in one batch Load and renders each one. The per-document byte arrays are merged by
 * BatchGeneratePdfHelper.MergeSmallBatch and handed back as a MemoryStream; this handler writes
 * nothing to disk.
 */
using System.Collections.Generic;
using System.IO;
using Raven.Client;
using simplyCQRS.Saga;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers;
using RalmeVia.Module.PRPay15.Infrastructure.Utils;
using RalmeVia.Module.PRPay15.Mappings;
using RalmeVia.Module.PRPay15.PdfMappings;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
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
            _session = session;
            // Removes the per-session request cap so the session never refuses the Load calls.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        
        /// <summary>
        /// InformativeIds must hold ids of documents of the type named by InformativeType, since
        /// each case loads them as that entity type.
        /// </summary>
        public override MemoryStream Handle(InformativesSelectPdfPreviewSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);

            // Holds one rendered PDF per loaded informative, in the order Load returns them, which
            // sets the page order of the merged output.
            var byteArrays = new List<byte[]>();

            // Nine informative types are handled: I480_6A to I480_6D and I480_7A use contractor
            // templates, and the others use a single template each. Any other value leaves the
            // list empty before the merge.
            switch (saga.InformativeType)
            {
                case InformativeType.I480_6A:
                    // Loading by a list of ids fetches all requested documents in one call. The
                    // third mapping argument is always true here, the slot that carries
                    // showWatermark in the 480.7A batch saga, so previews are watermarked.
                    foreach (var informative in _session.Load<Informative4806A>(saga.InformativeIds))
                    {
                        // The template path depends only on the case, so each case renders every
                        // document from the same file.
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6A_contractor.pdf"), I480_6APdfMapping.GetMaps(InformativeMapping.Map6AToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_6B:
                    foreach (var informative in _session.Load<Informative4806B>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6B_contractor.pdf"), I480_6BPdfMapping.GetMaps(InformativeMapping.Map6BToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_6C:
                    foreach (var informative in _session.Load<Informative4806C>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6C_contractor.pdf"), I480_6CPdfMapping.GetMaps(InformativeMapping.Map6CToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_6D:
                    foreach (var informative in _session.Load<Informative4806D>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_6D_contractor.pdf"), I480_6DPdfMapping.GetMaps(InformativeMapping.Map6DToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_7:
                    foreach (var informative in _session.Load<Informative4807>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7.pdf"), I480_7PdfMapping.GetMaps(InformativeMapping.Map7ToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_7A:
                    foreach (var informative in _session.Load<Informative4807A>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7A_contractor.pdf"), I480_7APdfMapping.GetMaps(InformativeMapping.Map7AToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_7B:
                    foreach (var informative in _session.Load<Informative4807B>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7B.pdf"), I480_7BPdfMapping.GetMaps(InformativeMapping.Map7BToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_7C:
                    foreach (var informative in _session.Load<Informative4807C>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7C.pdf"), I480_7CPdfMapping.GetMaps(InformativeMapping.Map7CToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
                case InformativeType.I480_7D:
                    foreach (var informative in _session.Load<Informative4807D>(saga.InformativeIds))
                    {
                        var rs = PdfEngine.Generator.Generate(System.IO.Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7D.pdf"), I480_7DPdfMapping.GetMaps(InformativeMapping.Map7DToPdf(informative, company, true))).PdfData;
                        byteArrays.Add(rs);
                    }
                    break;
            }

            // A MemoryStream built over a byte array starts at position 0, so the caller can read
            // it at once; disposing it is left to the caller.
            return new MemoryStream(BatchGeneratePdfHelper.MergeSmallBatch(byteArrays));
        }
    }
}
