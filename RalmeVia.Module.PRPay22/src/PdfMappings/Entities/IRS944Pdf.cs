/*
 * Groups an IRS944 return with its preparer and a watermark flag.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS944Pdf
    {
        public IRS944 TaxReturn { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }
    }
}
