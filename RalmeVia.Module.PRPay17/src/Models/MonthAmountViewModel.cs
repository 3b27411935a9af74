/*
 * String version of MonthAmountModel with the same seven field names, each null until set, for
 * formatted display.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class MonthAmountViewModel
    {
        public string AmountPaid { get; set; }

        public string TaxWithheld { get; set; }

        public string TaxDeposited { get; set; }

        public string CreditFromPreviousYear { get; set; }

        public string Difference { get; set; }

        public string ToBePaid { get; set; }

        public string ToBeCredited { get; set; }
    }
}
