/*
 * Flattens one contractor payment into an I480_7 report row: company and contractor identity, pay
 * date, account balances and contributions, tax withheld by source, distributions by kind,
 * government pensioner and economic emergency breakdowns, and an IRA number.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Payment_I480_7_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }

        public string ContractorTypeId { get; set; }

        public System.DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        /// <summary>
        /// Balance, contributions, rollovers, refund and penalty are independent stored amounts; no
        /// balance is rolled forward here.
        /// </summary>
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
        /// Unlike the two totals below, this one is stored, so it does not change when the
        /// distribution lines above it change.
        /// </summary>
        public decimal I480_7DistributionsTotal { get; set; }

        public decimal I480_7DistributionsGovernmentPensionersContributions { get; set; }
        public decimal I480_7DistributionsGovernmentPensionersElegibleInterest { get; set; }
        public decimal I480_7DistributionsGovernmentPensionersOtherIncome { get; set; }
        /// <summary>
        /// Read-only sum of the three pensioner amounts, recomputed on each read: contributions
        /// 100, eligible interest 20 and other income 5 give 125. With no setter it cannot be
        /// assigned and so can never disagree with its parts.
        /// </summary>
        public decimal I480_7DistributionsGovernmentPensionersTotal
        {
            get { return I480_7DistributionsGovernmentPensionersContributions +
                            I480_7DistributionsGovernmentPensionersElegibleInterest +
                            I480_7DistributionsGovernmentPensionersOtherIncome; }
        }
        public decimal I480_7AmountTaxWithheldEconomicEmergency { get; set; }
        public decimal I480_7DistributionsEconomicEmergencyTaxableAmount { get; set; }
        public decimal I480_7DistributionsEconomicEmergencyExemptAmount { get; set; }
        public decimal I480_7DistributionsEconomicEmergencyExemptInterest { get; set; }
        /// <summary>
        /// Same pattern for the economic emergency amounts: taxable 300, exempt 50 and exempt
        /// interest 10 give 360. The withheld tax on the line above is not part of it.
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
        /// Kept as a string, so leading zeros and letters are preserved.
        /// </summary>
        public string I480_7IRANumber { get; set; }
    }
}
