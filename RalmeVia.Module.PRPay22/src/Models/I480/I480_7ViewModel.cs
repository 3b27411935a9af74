/*
 * Holds the 480.7 individual retirement account return: the account number, an amounts block, a
 * distributions block and a first-principal-residence flag. Amount and Distributions have no
 * constructor defaults, and neither do the nested government-pensioner and economic-emergency
 * blocks, so each is null until set. All amounts are strings, and no Subtotal or Total is derived
 * from its parts.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7ViewModel
    {
        public string IRANumber { get; set; }
        public I480_7AmountViewModel Amount { get; set; }
        public I480_7DistributionsViewModel Distributions { get; set; }
        /// <summary>
        /// Defaults to false when not supplied.
        /// </summary>
        public bool FirstPrincipalResidence { get; set; }
    }

    public class I480_7AmountViewModel
    {
        public string TotalBalanceBeginningYear { get; set; }
        public string ContributionsTaxableYear { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverWithdrawals { get; set; }
        public string RefundExcessContributions { get; set; }
        public string PenaltyWithheld { get; set; }
        public string TaxWithheldFromInterest { get; set; }
        public string TaxWithheldIncomeFromSourcesWithinPuertoRico { get; set; }
        public string TaxWithheldIncomeFromGovernmentPensioners { get; set; }
        public string TaxWithheldSourceNonResidents { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }
    }

    /// <summary>
    /// Its Subtotal is stored separately and is not the sum of the three fields above it.
    /// </summary>
    public class I480_7GovernmentPensionersViewModel
    {
        public string Contributions { get; set; }
        public string ElegibleInterest { get; set; }
        public string OtherIncome { get; set; }
        public string Subtotal { get; set; }
    }

    /// <summary>
    /// Total is a plain field and does not add up the lines, the pensioner block or the
    /// economic-emergency block.
    /// </summary>
    public class I480_7DistributionsViewModel
    {
        public string Contributions { get; set; }
        public string VoluntaryContributions { get; set; }
        public string ExemptInterest { get; set; }
        public string InterestFinancialInstitution { get; set; }
        public string IncomeWithinPR { get; set; }
        public string OtherIncome { get; set; }
        public I480_7GovernmentPensionersViewModel GovernmentPensioners { get; set; }
        public string Prepaid10PctSection1081_06 { get; set; }
        public string Prepaid5PctSection1081_06 { get; set; }
        public string Prepaid8PctSection1023_23 { get; set; }
        /// <summary>
        /// A different shape from I480_7CEconomicEmergencyModel, which holds exempt, taxable,
        /// prepayment and after-tax parts.
        /// </summary>
        public I480_7EconomicEmergencyModel EconomicEmergency { get; set; }
        public string Total { get; set; }
    }

    public class I480_7EconomicEmergencyModel
    {
        public string TaxableAmount { get; set; }
        public string ExemptAmount { get; set; }
        public string ExemptInterest { get; set; }
        public string Subtotal { get; set; }
    }
}
