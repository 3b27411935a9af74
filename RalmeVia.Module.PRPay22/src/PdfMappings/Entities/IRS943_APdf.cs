/*
 * Pairs a company with its IRS943 return, a watermark switch and per-instance watermark text for
 * one PDF.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS943_APdf
    {
        public Company Company { get; set; }
        public IRS943 TaxReturn { get; set; }
        public bool HasWatermark { get; set; }
        public string WatermarkMessage { get; set; }
    }
}
