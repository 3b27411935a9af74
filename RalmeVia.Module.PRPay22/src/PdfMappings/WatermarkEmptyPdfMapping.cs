using PdfEngine;

using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class WatermarkEmptyPdfMapping
    {
        /// <summary>
        /// Produces a map that holds only the watermark, for forms that carry no other data.
        /// </summary>
        public static MapDefinitions GetMaps(WatermarkEmptyPdf pdf)
        {
            // Here is where we map an object of type WatermarkEmptyPdf with all the info to fill the PDF form.

            var maps = new MapDefinitions();

            // A null WatermarkText falls back to the default sample text. An empty string is used
            // as given.
            if (pdf.HasWatermark)
                maps.Add("_SAMPLE", pdf.WatermarkText ?? "SAMPLE SAMPLE SAMPLE SAMPLE ");

            return maps;
        }
    }
}
