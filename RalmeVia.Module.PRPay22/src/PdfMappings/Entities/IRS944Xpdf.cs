/*
 * Groups IRS944X data with the preparer, an IRS contact and a watermark flag.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS944XPdf
    {
        public IRS944X Data { get; set; }
        public Preparer Preparer { get; set; }
        public CompanyContact IRSContact { get; set; }
        public bool HasWatermark { get; set; }

        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static string Watermark { get; set; }

   
    }
}
