/*
 * Holds account figures for I480_7: an IRANumber, yearly balances and withholdings in
 * I480_7Amount, and distributions in I480_7Distributions. I480_7Distributions nests
 * government-pensioner and economic-emergency breakdowns. The constructors create every nested
 * object down to I480_7GovernmentPensioners and I480_7EconomicEmergency, so a new I480_7 has no
 * null amount objects. I480_7GovernmentPensioners.Subtotal is the only value among these payment
 * types that is computed in code. Distributions.Total is stored.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_7
    {
        public I480_7()
        {
            Amount = new I480_7Amount();
            Distributions = new I480_7Distributions();
        }

        public string IRANumber { get; set; }
        public I480_7Amount Amount { get; set; }
        public I480_7Distributions Distributions { get; set; }
        public bool FirstPrincipalResidence { get; set; }

    }

    public class I480_7Amount
    {
        public decimal TotalBalanceBeginningYear { get; set; }
        public decimal ContributionsTaxableYear { get; set; }
        public decimal RolloverContributions { get; set; }
        public decimal RolloverWithdrawals { get; set; }
        public decimal RefundExcessContributions { get; set; }
        public decimal PenaltyWithheld { get; set; }
        public decimal TaxWithheldFromInterest { get; set; }
        public decimal TaxWithheldIncomeFromSourcesWithinPuertoRico { get; set; }
        public decimal TaxWithheldIncomeFromGovernmentPensioners { get; set; }
        public decimal TaxWithheldSourceNonResidents { get; set; }
        public decimal TaxWithheldEconomicEmergency { get; set; }
    }

    public class I480_7GovernmentPensioners
    {
        public decimal Contributions { get; set; }
        public decimal ElegibleInterest { get; set; }
        public decimal OtherIncome { get; set; }
        /// <summary>
        /// Subtotal has no setter and is recomputed on every read from the three fields above, so
        /// it always matches them. For example, 1,000 + 45.50 + 200 gives 1,245.50. Decimal
        /// addition throws OverflowException rather than wrapping if the sum exceeds decimal's
        /// range.
        /// </summary>
        public decimal Subtotal
        {
            get
            {
                return Contributions + ElegibleInterest + OtherIncome;
            }
        }
    }

    public class I480_7Distributions
    {
        public I480_7Distributions()
        {
            GovernmentPensioners = new I480_7GovernmentPensioners();
            EconomicEmergency = new I480_7EconomicEmergency();
        }

        public decimal Contributions { get; set; }
        public decimal VoluntaryContributions { get; set; }
        public decimal ExemptInterest { get; set; }
        public decimal InterestFinancialInstitution { get; set; }
        public decimal IncomeWithinPR { get; set; }
        public decimal OtherIncome { get; set; }
        public I480_7GovernmentPensioners GovernmentPensioners { get; set; }
        public decimal Prepaid10PctSection1081_06 { get; set; }
        public decimal Prepaid5PctSection1081_06 { get; set; }
        public decimal Prepaid8PctSection1023_23 { get; set; }
        public I480_7EconomicEmergency EconomicEmergency { get; set; }
        /// <summary>
        /// This Total is stored and does not pick up GovernmentPensioners.Subtotal automatically.
        /// The caller sets whatever combination it reflects.
        /// </summary>
        public decimal Total { get; set; }
    }
}
