/*
 * Holds the decimal amounts for one type of income: expenses, amount paid, tax withheld and
 * deposited, credits, adjusted withholding, excess deposit and balance due.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class TypeOfIncomeModel
    {
        public decimal Expenses { get; set; }

        public decimal AmountPaid { get; set; }

        public decimal TaxWithheld { get; set; }

        public decimal TaxDeposited { get; set; }

        public decimal CreditFromPreviousYear { get; set; }

        public decimal CreditFromDeemedDividends { get; set; }

        public decimal AdjustedTotalTaxWithheld { get; set; }

        public decimal TaxDepositedInExcess { get; set; }

        public decimal BalanceDue { get; set; }
    }
}
