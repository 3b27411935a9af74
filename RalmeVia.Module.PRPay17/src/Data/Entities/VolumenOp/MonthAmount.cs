/*
 * Holds one month's amount paid and tax withheld, plus deposit, prior-year credit and difference
 * figures. Difference is stored, not computed, and the two-argument constructor sets only the
 * first two.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities.VolumenOp
{
    public class MonthAmount
    {
        public MonthAmount()
        {

        }

        public MonthAmount(decimal amountPaid, decimal taxWithheld)
        {
            AmountPaid = amountPaid;
            TaxWithheld = taxWithheld;
        }

        public decimal AmountPaid { get; set; }
        public decimal TaxWithheld { get; set; }
        public decimal TaxDeposited { get; set; }
        public decimal CreditFromPreviousYear { get; set; }
        public decimal Difference { get; set; }
    }
}
