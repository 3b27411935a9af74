/*
 * Groups IRS943X data with the preparer, an IRS contact and a watermark flag.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS943XPdf
    {
        public IRS943X Data { get; set; }
        public Preparer Preparer { get; set; }
        public CompanyContact IRSContact { get; set; }
        public bool HasWatermark { get; set; }
        /// <summary>
        /// Static, so every instance reads and writes the same value.
        /// </summary>
        public static string Watermark { get; set; }
    }
}
