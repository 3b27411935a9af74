namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// TypeOfIncome.
    /// </summary>
    public class TypeOfIncome
    {
        /// <summary>
        /// TypeOfIncome Constructor.
        /// </summary>
        public TypeOfIncome() { }

        /// <summary>
        /// TypeOfIncome Constructor.
        /// </summary>
        public TypeOfIncome(decimal amountPaid, decimal taxWithheld, decimal expenses = 0)
        {
            // Expenses defaults to 0 when the caller leaves it out. The deposit and credit fields
            // always start at zero.
            AmountPaid = amountPaid;
            TaxWithheld = taxWithheld;
            Expenses = expenses;
        }

        /// <summary>
        /// Get/Set Expenses
        /// </summary>
        public decimal Expenses { get; set; }

        /// <summary>
        /// Get/Set AmountPaid
        /// </summary>
        public decimal AmountPaid { get; set; }

        /// <summary>
        /// Get/Set TaxWithheld
        /// </summary>
        public decimal TaxWithheld { get; set; }

        /// <summary>
        /// Get/Set TaxDeposited
        /// </summary>
        public decimal TaxDeposited { get; set; }

        /// <summary>
        /// Get/Set Credit from Previous Year
        /// </summary>
        public decimal CreditFromPreviousYear { get; set; }

        /// <summary>
        /// Get/Set Credit from Deemed Dividends
        /// </summary>
        public decimal CreditFromDeemedDividends { get; set; }
    }
}
