/*
 * Report row in the 7 layout: shared header fields, a FirstPrincipalResidence flag, account and
 * withholding amounts, distribution amounts, a government-pensioners group, an economic-emergency
 * group and the I480_7IRANumber string. The two group totals are read-only and recomputed on each
 * read from their group's fields, while I480_7DistributionsTotal is an ordinary settable value.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        #region Fields from I480_7 Report
        public bool FirstPrincipalResidence { get; set; }

        public decimal I480_7AmountTotalBalanceBeginningYear { get; set; }
        public decimal I480_7AmountContributionsTaxableYear { get; set; }
        public decimal I480_7AmountRolloverContributions { get; set; }
        public decimal I480_7AmountRolloverWithdrawals { get; set; }
        public decimal I480_7AmountRefundExcessContributions { get; set; }
        public decimal I480_7AmountPenaltyWithheld { get; set; }
        public decimal I480_7AmountTaxWithheldFromInterest { get; set; }
        public decimal I480_7AmountTaxWithheldIncomeFromSourcesWithinPuertoRico { get; set; }
        public decimal I480_7AmountTaxWithheldIncomeFromGovernmentPensioners { get; set; }
        public decimal I480_7AmountTaxWithheldSourceNonResidents { get; set; }

        public decimal I480_7DistributionsContributions { get; set; }
        public decimal I480_7DistributionsVoluntaryContributions { get; set; }
        public decimal I480_7DistributionsExemptInterest { get; set; }
        public decimal I480_7DistributionsInterestFinancialInstitution { get; set; }
        public decimal I480_7DistributionsIncomeWithinPR { get; set; }
        public decimal I480_7DistributionsOtherIncome { get; set; }
        public decimal I480_7DistributionsPrepaid10PctSection1081_06 { get; set; }
        public decimal I480_7DistributionsPrepaid5PctSection1081_06 { get; set; }
        public decimal I480_7DistributionsPrepaid8PctSection1023_23 { get; set; }
        /// <summary>
        /// Settable and not derived from the distribution fields above, unlike the two group totals
        /// below; it stays 0 unless assigned.
        /// </summary>
        public decimal I480_7DistributionsTotal { get; set; }

        public decimal I480_7DistributionsGovernmentPensionersContributions { get; set; }
        public decimal I480_7DistributionsGovernmentPensionersElegibleInterest { get; set; }
        public decimal I480_7DistributionsGovernmentPensionersOtherIncome { get; set; }
        /// <summary>
        /// Get-only, so it cannot be assigned and always reflects the current values; for example,
        /// contributions 100, eligible interest 25.50 and other income 10 give 135.50.
        /// </summary>
        public decimal I480_7DistributionsGovernmentPensionersTotal 
        {
            get
            {
                // Decimal addition, so cents add exactly; very large inputs would throw
                // OverflowException rather than wrap.
                return I480_7DistributionsGovernmentPensionersContributions +
                       I480_7DistributionsGovernmentPensionersElegibleInterest +
                       I480_7DistributionsGovernmentPensionersOtherIncome;
            }
        }

        /// <summary>
        /// This withheld amount is not part of the economic-emergency total computed below.
        /// </summary>
        public decimal I480_7AmountTaxWithheldEconomicEmergency { get; set; }
        public decimal I480_7DistributionsEconomicEmergencyTaxableAmount { get; set; }
        public decimal I480_7DistributionsEconomicEmergencyExemptAmount { get; set; }
        public decimal I480_7DistributionsEconomicEmergencyExemptInterest { get; set; }

        /// <summary>
        /// Computed the same way as the pensioners total, from the three economic-emergency
        /// distribution amounts only; for example, taxable 200, exempt 50 and exempt interest 0
        /// give 250.
        /// </summary>
        public decimal I480_7DistributionsEconomicEmergencyTotal
        {
            get
            {
                return I480_7DistributionsEconomicEmergencyTaxableAmount +
                       I480_7DistributionsEconomicEmergencyExemptAmount +
                       I480_7DistributionsEconomicEmergencyExemptInterest;
            }
        }

        /// <summary>
        /// A string, so the value is carried as entered, with no format check here.
        /// </summary>
        public string I480_7IRANumber { get; set; }

        #endregion
    }
}
