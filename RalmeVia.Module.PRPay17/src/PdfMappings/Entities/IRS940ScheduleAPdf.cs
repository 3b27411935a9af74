/*
 * Pairs an IRS940 record with a watermark flag, an e-file message and a fixed watermark text.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS940ScheduleAPdf 
    {
        public IRS940 IRS940 { get; set; }

        public bool HasWatermark { get; set; }

        public string eFileMessage { get; set; }

        public static string Watermark
        {
            get
            {
                // The format repeats its argument six times, giving "DRAFT DRAFT DRAFT DRAFT DRAFT
                // DRAFT " with a trailing space.
                var watermark = string.Format("{0} {0} {0} {0} {0} {0} ", "DRAFT");
                Watermark = watermark;
                return watermark;
            }
            // The empty setter drops any assigned value, so every read rebuilds the same text.
            set { }
        }
    }
}
