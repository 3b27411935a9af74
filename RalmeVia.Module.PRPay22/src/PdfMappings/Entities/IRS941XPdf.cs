/*
 * Groups the IRS941X data, the preparer and the IRS contact with a watermark switch for one PDF.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS941XPdf
    {
        public IRS941X Data { get; set; }
        public Preparer Preparer { get; set; }
        public CompanyContact IRSContact { get; set; }
        public bool HasWatermark { get; set; }
    }
}
