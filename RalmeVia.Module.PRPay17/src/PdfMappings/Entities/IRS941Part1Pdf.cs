/*
 * Groups an IRS941 record with its preparer, a watermark flag, a depositor flag and an e-file
 * message.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS941Part1Pdf 
    {
        public IRS941 TaxReport { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }
        /// <summary>
        /// Held separately from TaxReport, so it is set by the caller rather than read from the
        /// record here.
        /// </summary>
        public bool IsQuarterlyDepositor { get; set; }
        public string eFileMessage { get; set; }
    }
}
