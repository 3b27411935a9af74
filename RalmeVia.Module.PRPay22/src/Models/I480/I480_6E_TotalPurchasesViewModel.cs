/*
 * Holds the screen's 480.6E total purchases as one decimal per calendar month, with no total
 * member.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    /// <summary>
    /// The 480.6E total purchases of the screen, month by month.
    /// </summary>
    public class I480_6E_TotalPurchasesViewModel
    {
        /// <summary>
        /// A new instance has every month at 0, so any month that is never set reads as zero
        /// purchases.
        /// </summary>
        public decimal January { get; set; }
        public decimal February { get; set; }
        public decimal March { get; set; }
        public decimal April { get; set; }
        public decimal May { get; set; }
        public decimal June { get; set; }
        public decimal July { get; set; }
        public decimal August { get; set; }
        public decimal September { get; set; }
        public decimal October { get; set; }
        public decimal November { get; set; }
        public decimal December { get; set; }
    }
}
