/*
 * Pairs an IRS940 record with a watermark flag, a fixed watermark text and a switch for an
 * additional credit section.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class IRS940_WorksheetPdf
    {
        public IRS940 IRS940 { get; set; }

        public bool HasWatermark { get; set; }

        public static string Watermark
        {
            get
            {
                // Repeats its argument six times: "DRAFT DRAFT DRAFT DRAFT DRAFT DRAFT " with a
                // trailing space.
                var watermark = string.Format("{0} {0} {0} {0} {0} {0} ", "DRAFT");
                Watermark = watermark;
                return watermark;
            }
            // Assignments are discarded, so the getter always returns the same text.
            set { }
        }

        public bool ShowAdditionalCredit { get; set; }
    }
}
