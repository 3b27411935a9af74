/*
 * Holds a plan distribution record: account and plan identity, a start date, a form of
 * distribution and plan type, a withholding amounts group and a distributions group. The
 * constructors create Amount, Distributions and Distributions.EconomicEmergency, so those levels
 * start non-null. The string fields and DatePensionStarted start null. Only the EconomicEmergency
 * subtotal is computed; every other figure is stored as given.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_7C
    {
        public I480_7C()
        {
            Amount = new I480_7CAmount();
            Distributions = new I480_7CDistributions();
        }

        public I480_7CAmount Amount { get; set; }
        public I480_7CDistributions Distributions { get; set; }
        public string AccountNumber { get; set; }
        /// <summary>
        /// Nullable, so an unset start date stays null instead of reading as DateTime.MinValue.
        /// </summary>
        public DateTime? DatePensionStarted { get; set; }
        public FormOfDistribution FormOfDistributionId { get; set; }
        public PlanOrAnnuityType PlanOrAnnuityTypeId { get; set; }
        public string PlanEid { get; set; }
        public string PlanName { get; set; }
        public string PlanSponsorName { get; set; }
    }

    public class I480_7CAmount
    {
        public decimal RolloverContributions { get; set; }
        public decimal RolloverDistribution { get; set; }
        public decimal CostOfPensionOrAnnuity { get; set; }
        public decimal GovernmentalRetirementFund { get; set; }
        public decimal TaxWithheldAnnuityOrPeriodicPayments { get; set; }
        public decimal TaxWithheldLumpSumDistributions20Pct { get; set; }
        public decimal TaxWithheldLumpSumDistributions10Pct { get; set; }
        public decimal TaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }
        public decimal TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA { get; set; }
        public decimal TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct { get; set; }
        public decimal TaxWithheldRolloverRetirementSavingsAccountProgram { get; set; }
        public decimal TaxWithheldNonresidentDistributions { get; set; }
        public decimal TaxWithheldOtherDistributions { get; set; }
        public decimal TaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public decimal TaxWithheldAnnuities { get; set; }
    }

    public class I480_7CDistributions
    {
        public I480_7CDistributions()
        {
            EconomicEmergency = new I480_7CEconomicEmergency();
        }

        public decimal AmountDistributed { get; set; }
        public decimal TaxableAmount { get; set; }
        public decimal AmountPrepaidSect108_01b9Or1012Db { get; set; }

        /// <summary>
        /// All five Breakdown members are Obsolete, and referencing any of them raises a warning.
        /// Nothing here ties BreakdownTotal to the other four.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownDeferredContributions { get; set; }
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownAfterTaxContributions { get; set; }
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownIncomeAccretion { get; set; }
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownOthers { get; set; }
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownTotal { get; set; }

        /// <summary>
        /// An Obsolete single code. DistributionCode1 and DistributionCode2 below are separate
        /// plain strings with no link to it.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string DistributionCode { get; set; }
        /// <summary>
        /// Separate from EconomicEmergency.AfterTaxContributions. The two are stored independently,
        /// and neither feeds the other.
        /// </summary>
        public decimal AfterTaxContributions { get; set; }
        public I480_7CEconomicEmergency EconomicEmergency { get; set; }
        /// <summary>
        /// Stored beside the EconomicEmergency group, not inside it, so that group's Subtotal does
        /// not include this withholding.
        /// </summary>
        public decimal TaxWithheldEconomicEmergency { get; set; }
        public string DistributionCode1 { get; set; }
        public string DistributionCode2 { get; set; }
    }

    public class I480_7CEconomicEmergency
    {
        public decimal Exempt { get; set; }
        public decimal Taxable { get; set; }
        public decimal Prepayment { get; set; }
        public decimal AfterTaxContributions { get; set; }
        /// <summary>
        /// A read-only sum of all four fields. For example, Exempt 1,000, Taxable 4,000, Prepayment
        /// 0 and AfterTaxContributions 500 give 5,500.
        /// </summary>
        public decimal Subtotal => Exempt + Taxable + Prepayment + AfterTaxContributions;
    }
}
