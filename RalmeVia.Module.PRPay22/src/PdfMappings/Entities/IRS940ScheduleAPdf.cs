/*
 * Carries IRS940 data for the Schedule A PDF, with a watermark switch, an e-file message and a
 * fixed static watermark text.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS940ScheduleAPdf
    {
        /// <summary>
        /// The getter rebuilds the text on every read: "DRAFT" formatted six times gives "DRAFT
        /// DRAFT DRAFT DRAFT DRAFT DRAFT " with a trailing space. The setter is empty, so the value
        /// never changes.
        /// </summary>
        public static string Watermark
        {
            get
            {
                var watermark = string.Format("{0} {0} {0} {0} {0} {0} ", "DRAFT");
                Watermark = watermark;
                return watermark;
            }
            set { }
        }

        public IRS940 IRS940 { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }
    }
}
