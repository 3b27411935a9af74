/*
 * Groups the eleven year-level amounts of an I480_7 record, each held as a string, so the balance,
 * contribution, rollover, refund, penalty and withholding figures pass through this model without
 * any numeric parsing.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7AmountViewModel
    {
        public string TotalBalanceBeginningYear { get; set; }
        public string ContributionsTaxableYear { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverWithdrawals { get; set; }
        public string RefundExcessContributions { get; set; }
        public string PenaltyWithheld { get; set; }
        /// <summary>
        /// The five TaxWithheld fields split withholding by income source, and nothing here sums
        /// them.
        /// </summary>
        public string TaxWithheldFromInterest { get; set; }
        public string TaxWithheldIncomeFromSourcesWithinPuertoRico { get; set; }
        public string TaxWithheldIncomeFromGovernmentPensioners { get; set; }
        public string TaxWithheldSourceNonResidents { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }
    }
}
