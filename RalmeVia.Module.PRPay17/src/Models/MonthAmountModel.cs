/*
 * Decimal amounts for one month's payment and withholding figures; MonthAmountViewModel holds the
 * same seven fields as strings.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class MonthAmountModel
    {
        public decimal AmountPaid { get; set; }

        public decimal TaxWithheld { get; set; }

        public decimal TaxDeposited { get; set; }

        public decimal CreditFromPreviousYear { get; set; }

        public decimal Difference { get; set; }

        public decimal ToBePaid { get; set; }

        public decimal ToBeCredited { get; set; }
    }
}
