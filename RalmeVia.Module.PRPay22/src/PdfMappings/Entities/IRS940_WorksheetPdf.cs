/*
 * Carries IRS940 data for the worksheet PDF, with watermark and additional-credit switches and a
 * fixed static watermark text.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS940_WorksheetPdf
    {
        /// <summary>
        /// Every read returns "DRAFT" six times, each followed by a space. The empty setter means
        /// no assignment, including the one in the getter, changes it.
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
        public bool ShowAdditionalCredit { get; set; }
    }
}
