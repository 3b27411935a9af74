/*
 * Groups the IRS943X data, the preparer and the IRS contact with a per-instance watermark switch.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS943XPdf
    {
        /// <summary>
        /// Static, so every IRS943XPdf shares this one text, while HasWatermark is set per
        /// instance.
        /// </summary>
        public static string Watermark { get; set; }

        public IRS943X Data { get; set; }
        public Preparer Preparer { get; set; }
        public CompanyContact IRSContact { get; set; }

        public bool HasWatermark { get; set; }
    }
}
