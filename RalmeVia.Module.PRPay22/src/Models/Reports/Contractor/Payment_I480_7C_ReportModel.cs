/*
 * Report row in the 7C layout: shared header fields, a KeoghPlan flag, account and plan
 * descriptors, rollover and cost amounts, withholding amounts by distribution kind, and
 * distribution amounts that include a separate economic-emergency group. Totals here are settable
 * decimals, unlike the computed totals in Payment_I480_7_ReportModel, so the code filling a row
 * must assign them.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7C_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        #region Fields from I480_7C Report
        /// <summary>
        /// Named without the I480_7C prefix that the other fields use, so name-based mapping must
        /// use it as written.
        /// </summary>
        public bool KeoghPlan { get; set; }
        public string I480_7CAccountNumber { get; set; }
        /// <summary>
        /// Nullable, so a row without a start date holds null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? I480_7CDatePensionStarted { get; set; }
        /// <summary>
        /// This field and the next are string ids, not enums, so no set of allowed values is
        /// enforced here.
        /// </summary>
        public string I480_7CFormOfDistributionId { get; set; }
        public string I480_7CPlanOrAnnuityTypeId { get; set; }
        public decimal I480_7CAmountRolloverContributions { get; set; }
        public decimal I480_7CAmountRolloverDistribution { get; set; }
        public decimal I480_7CAmountCostOfPensionOrAnnuity { get; set; }
        public decimal I480_7CAmountGovernmentalRetirementFund { get; set; }
        public decimal I480_7CAmountTaxWithheldAnnuityOrPeriodicPayments { get; set; }
        public decimal I480_7CAmountTaxWithheldLumpSumDistributions20Pct { get; set; }
        public decimal I480_7CAmountTaxWithheldLumpSumDistributions10Pct { get; set; }
        public decimal I480_7CAmountTaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }
        public decimal I480_7CAmountTaxWithheldRolloverQualifiedPlanToNonDeductIndRetAc { get; set; }
        public decimal I480_7CAmountTaxWithheldDistributionsFromRetirementSavingsAccPrg { get; set; }
        public decimal I480_7CAmountTaxWithheldRolloverRetirementSavingsAcctPrgToNonDed { get; set; }
        public decimal I480_7CAmountTaxWithheldNonresidentDistributions { get; set; }
        public decimal I480_7CAmountTaxWithheldOtherDistributions { get; set; }
        public decimal I480_7CDistributionsAmountDistributed { get; set; }
        public decimal I480_7CDistributionsTaxableAmount { get; set; }
        public decimal I480_7CDistributionsAmountPrepaidSect108_01b9Or1012Db { get; set; }
        public decimal I480_7CAmountTaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public decimal I480_7CAmountTaxWithheldAnnuities { get; set; }
        public decimal I480_7CDistributionsAfterTaxContributions { get; set; }
        public decimal I480_7CDistributionsExemptIncome { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyExempt { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyTaxable { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyPrepayment { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyAfterTaxContributions { get; set; }
        /// <summary>
        /// Settable and not derived from the four economic-emergency fields above, so it stays 0
        /// unless assigned, even when those fields are non-zero.
        /// </summary>
        public decimal I480_7CDistributionsEconomicEmergencyTotal { get; set; }
        public decimal I480_7CDistributionsTaxWithheldEconomicEmergency { get; set; }
        /// <summary>
        /// Holds all codes as a single string, with no list structure or format check here.
        /// </summary>
        public string I480_7CDistributionsCodes { get; set; }
        #endregion
    }
}
