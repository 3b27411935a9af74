/*
 * Pairs one IRS940 record and its preparer with a per-instance watermark switch and an e-file
 * message.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS940Pdf
    {
        public IRS940 IRS940 { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }

        /// <summary>
        /// Static, so one value is shared by every IRS940Pdf instance, unlike HasWatermark, which
        /// is set per instance.
        /// </summary>
        public static string Watermark { get; set; }
    }
}
