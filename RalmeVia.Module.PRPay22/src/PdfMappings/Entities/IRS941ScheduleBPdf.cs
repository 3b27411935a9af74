/*
 * Holds the IRS941 report, a watermark switch and an e-file message for the Schedule B PDF.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS941ScheduleBPdf
    {
        public IRS941 TaxReport { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }
    }
}
