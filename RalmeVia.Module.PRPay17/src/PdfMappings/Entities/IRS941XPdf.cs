/*
 * Groups IRS941X data with the preparer, an IRS contact and a watermark flag.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS941XPdf
    {
        public IRS941X Data { get; set; }
        public Preparer Preparer { get; set; }
        /// <summary>
        /// A CompanyContact, held apart from the preparer.
        /// </summary>
        public CompanyContact IRSContact { get; set; }
        public bool HasWatermark { get; set; }

    }
}
