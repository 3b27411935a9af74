/*
 * Pairs an unemployment and disability report with contact text and watermark and attached-list
 * flags.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities 
{
    public class UnemploymentAndDisabilityPdf
    {
        public UnemploymentAndDisability TaxReport { get; set; }
        public string ContactInfo { get; set; }
        public bool HasWatermark { get; set; }
        /// <summary>
        /// A plain flag set by the caller, not derived from the report.
        /// </summary>
        public bool HasAttachedList { get; set; }
    }
}
