/*
 * Holds amounts paid for I480_7E in a nested I480_7EAmountPaid that the constructor creates, plus
 * subtotal and year-to-date paid totals that start at zero.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_7E
    {
        public I480_7E()
        {
            AmountPaid = new I480_7EAmountPaid();
        }

        public I480_7EAmountPaid AmountPaid { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
    }
}
