/*
 * Holds one income category's figures as decimals, each defaulting to 0 when unset. Adjusted
 * totals, excess deposit and balance due are stored values, not computed here.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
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
