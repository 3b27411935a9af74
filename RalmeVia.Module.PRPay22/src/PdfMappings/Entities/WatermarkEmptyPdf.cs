/*
 * Carries only a watermark flag and its text, with no form data.
 */
namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class WatermarkEmptyPdf
    {
        public bool HasWatermark { get; set; }
        public string WatermarkText { get; set; }
    }
}
