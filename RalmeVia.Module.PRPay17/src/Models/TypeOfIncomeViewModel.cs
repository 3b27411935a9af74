/*
 * String form of TypeOfIncomeModel with the same nine field names, so values can be moved across
 * field by field; this class itself does no conversion.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class TypeOfIncomeViewModel
    {
        public string Expenses { get; set; }

        public string AmountPaid { get; set; }

        public string TaxWithheld { get; set; }

        public string TaxDeposited { get; set; }

        public string CreditFromPreviousYear { get; set; }

        public string CreditFromDeemedDividends { get; set; }

        public string AdjustedTotalTaxWithheld { get; set; }

        public string TaxDepositedInExcess { get; set; }

        public string BalanceDue { get; set; }
    }
}
