/*
 * Pairs an IRS941 record with a watermark flag and an e-file message.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS941ScheduleBPdf
    {
        public IRS941 TaxReport { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }
    }
}
