using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Class that handles the mapping of entities to the PDF.
    /// </summary>
    internal static class WatermarkEmptyPdfMapping
    {
        /// <summary>
        /// Retrieve an entity and convert its properties with the mapping to be rendered
        /// to the PDF.
        /// </summary>
        /// <param name="pdf">The entity that will be printed.</param>
        /// <returns>The properties with the mapping to be render to the Pdf.</returns>
        public static PdfEngine.MapDefinitions GetMaps(WatermarkEmptyPdf pdf)
        {
            var mapping = new PdfEngine.MapDefinitions();

            // Without HasWatermark the map stays empty and the page prints blank.
            if (pdf.HasWatermark)
                mapping.Add("_SAMPLE", pdf.WatermarkText ?? "SAMPLE SAMPLE SAMPLE SAMPLE ");

            return mapping;
        }
    }
}
