/*
 * Maps only the _SAMPLE field: the fixed sample text when HasWatermark is set, otherwise
 * WatermarkText, or empty when that is null or empty.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class WatermarkEmptyPdfMapping
    {
        #region Methods

        public static MapDefinitions GetMaps(WatermarkEmptyPdf pdf)
        {
            return new MapDefinitions()
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.IsNullOrEmpty(pdf.WatermarkText) ? string.Empty : pdf.WatermarkText);
        }

        #endregion Methods
    }
}
