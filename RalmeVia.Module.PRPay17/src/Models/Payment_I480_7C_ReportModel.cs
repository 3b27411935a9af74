/*
 * Flattens one contractor payment into an I480_7C report row, with company and contractor
 * identity, pay date, plan and distribution descriptors kept as strings, and decimal amounts for
 * rollovers, pension cost, tax withheld by category and distributions.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Payment_I480_7C_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }

        public string ContractorTypeId { get; set; }

        public System.DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        public string I480_7CAccountNumber { get; set; }
        /// <summary>
        /// Nullable like PayDate, so a missing start date stays null instead of defaulting to
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime? I480_7CDatePensionStarted { get; set; }
        /// <summary>
        /// Form of distribution and plan type are string ids, not enums, so any value passes
        /// through unchecked.
        /// </summary>
        public string I480_7CFormOfDistributionId { get; set; }
        public string I480_7CPlanOrAnnuityTypeId { get; set; }
        public decimal I480_7CAmountRolloverContributions { get; set; }
        public decimal I480_7CAmountRolloverDistribution { get; set; }
        public decimal I480_7CAmountCostOfPensionOrAnnuity { get; set; }
        public decimal I480_7CAmountGovernmentalRetirementFund { get; set; }
        /// <summary>
        /// Each tax-withheld category has its own decimal and there is no withheld total property,
        /// so a report that needs one adds them itself.
        /// </summary>
        public decimal I480_7CAmountTaxWithheldAnnuityOrPeriodicPayments { get; set; }
        public decimal I480_7CAmountTaxWithheldLumpSumDistributions20Pct { get; set; }
        public decimal I480_7CAmountTaxWithheldLumpSumDistributions10Pct { get; set; }
        public decimal I480_7CAmountTaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }
        public decimal I480_7CAmountTaxWithheldRolloverQualifiedPlanToNonDeductIndRetAc { get; set; }
        public decimal I480_7CAmountTaxWithheldDistributionsFromRetirementSavingsAccPrg { get; set; }
        public decimal I480_7CAmountTaxWithheldRolloverRetirementSavingsAcctPrgToNonDed { get; set; }
        public decimal I480_7CAmountTaxWithheldNonresidentDistributions { get; set; }
        public decimal I480_7CAmountTaxWithheldOtherDistributions { get; set; }
        /// <summary>
        /// Amount distributed and taxable amount are independent, and nothing here enforces that
        /// the taxable part stays within the amount distributed.
        /// </summary>
        public decimal I480_7CDistributionsAmountDistributed { get; set; }
        public decimal I480_7CDistributionsTaxableAmount { get; set; }
        public decimal I480_7CDistributionsAmountPrepaidSect108_01b9Or1012Db { get; set; }
        public decimal I480_7CAmountTaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public decimal I480_7CAmountTaxWithheldAnnuities { get; set; }
        public decimal I480_7CDistributionsAfterTaxContributions { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyExempt { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyTaxable { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyPrepayment { get; set; }
        public decimal I480_7CDistributionsEconomicEmergencyAfterTaxContributions { get; set; }
        /// <summary>
        /// The economic emergency total is stored, not derived from the exempt, taxable, prepayment
        /// and after-tax parts above it, so changing one part leaves the total unchanged.
        /// </summary>
        public decimal I480_7CDistributionsEconomicEmergencyTotal { get; set; }
        public decimal I480_7CDistributionsTaxWithheldEconomicEmergency { get; set; }

        /// <summary>
        /// Distribution codes are held together as a single string.
        /// </summary>
        public string I480_7CDistributionsCodes { get; set; }
    }
}
