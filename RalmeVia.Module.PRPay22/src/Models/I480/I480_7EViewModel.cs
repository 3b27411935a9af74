/*
 * Wraps a nested paid-amount object with two text totals; the constructor creates the nested
 * object, so a new instance never has it null.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7EViewModel
    {
        public I480_7EViewModel()
        {
            AmountPaid = new I480_7EAmountPaidViewModel();
        }
        public I480_7EAmountPaidViewModel AmountPaid { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string YTDPaidTotal { get; set; }
    }
}
