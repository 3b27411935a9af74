/*
 * Groups a company and its IRS943 return with a watermark flag and message.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS943_APdf 
    {
        public Company Company { get; set; }
        public IRS943 TaxReturn { get; set; }
        public bool HasWatermark { get; set; }
        /// <summary>
        /// Text to show, held separately from the HasWatermark switch.
        /// </summary>
        public string WatermarkMessage { get; set; }
    }
}
