/*
 * Builds a map for a form with no data fields. The map holds only the sample watermark, and only
 * when HasWatermark is set.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings
{
    using global::RalmeVia.Module.PRPay24.PdfMappings.Entities;

    using PdfEngine;

    internal static class WatermarkEmptyPdfMapping
    {
        public static MapDefinitions GetMaps(WatermarkEmptyPdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();
            if (pdf.HasWatermark)
            {
                // A null WatermarkText falls back to the default sample text.
                maps.Add("_SAMPLE", pdf.WatermarkText ?? "SAMPLE SAMPLE SAMPLE SAMPLE ");
            }

            return maps;
        }
    }
}
