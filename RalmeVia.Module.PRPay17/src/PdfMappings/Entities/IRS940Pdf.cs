/*
 * Groups an IRS940 record with its preparer, a watermark flag and an e-file message.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS940Pdf
    {
        public IRS940 IRS940 { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }

        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static string Watermark { get; set; }
    }
}
