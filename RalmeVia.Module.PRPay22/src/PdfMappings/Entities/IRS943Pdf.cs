/*
 * Groups an IRS943 return with its preparer, a watermark flag, an e-file message and depositor
 * schedule flags.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class IRS943Pdf
    {
        public IRS943 TaxReturn { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }

        /// <summary>
        /// Two separate flags; nothing here keeps them from both being true or both false.
        /// </summary>
        public bool IsSemiweeklyScheduleDepositors { get; set; }
        public bool IsMonthlyScheduleDepositors { get; set; }
    }
}
