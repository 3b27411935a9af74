using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7C Class.
    /// </summary>
    public class I480_7C
    {
        /// <summary>
        /// Creates a new instance of I480_7C Class.
        /// </summary>
        public I480_7C()
        {
            // Both data groups are created here so amounts can be set without null checks.
            Amount = new I480_7CAmount();
            // The Distributions constructor also creates its EconomicEmergency group, so a new
            // record has the whole nested tree.
            Distributions = new I480_7CDistributions();
        }

        /// <summary>
        /// Amount Data Group.
        /// </summary>
        public I480_7CAmount Amount { get; set; }

        /// <summary>
        /// Distributions Data Group.
        /// </summary>
        public I480_7CDistributions Distributions { get; set; }

        /// <summary>
        /// Get/Set Account Number.
        /// </summary>
        public string AccountNumber { get; set; }


        /// <summary>
        /// Get/Set Date Pension Started
        /// </summary>
        public DateTime? DatePensionStarted { get; set; }

        /// <summary>
        /// Get/Set Form Of Distribution Id
        /// </summary>
        public FormOfDistribution FormOfDistributionId { get; set; }

        /// <summary>
        /// Get/Set Plan Or Annuity Type Id.
        /// </summary>
        public PlanOrAnnuityType PlanOrAnnuityTypeId { get; set; }

        /// <summary>
        /// Get/Set Indicate Purpose.
        /// </summary>
        public IndicatePurpose IndicatePurpose { get; set; }

        /// <summary>
        /// Get/Set KeoghPlan.
        /// </summary>
        public bool KeoghPlan { get; set; }

        /// <summary>
        /// Get/Set PlanEid
        /// </summary>
        public string PlanEid { get; set; }

        /// <summary>
        /// Get/Set PlanName
        /// </summary>
        public string PlanName { get; set; }

        /// <summary>
        /// Get/Set PlanSponsorName
        /// </summary>
        public string PlanSponsorName { get; set; }
    }

    /// <summary>
    /// I480_7CAmount class
    /// </summary>
    public class I480_7CAmount
    {
        /// <summary>
        /// Rollover, cost and fund amounts come first. After them, each withholding category has
        /// its own field, and the rate is given in the name where one applies (20Pct or 10Pct).
        /// </summary>
        public decimal RolloverContributions { get; set; }
        public decimal RolloverDistribution { get; set; }
        public decimal CostOfPensionOrAnnuity { get; set; }
        public decimal GovernmentalRetirementFund { get; set; }
        public decimal TaxWithheldAnnuityOrPeriodicPayments { get; set; }
        /// <summary>
        /// The 20 percent and 10 percent lump-sum withholdings are separate fields and should not
        /// be merged.
        /// </summary>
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

    /// <summary>
    /// I480_7CDistributions class
    /// </summary>
    public class I480_7CDistributions
    {
        /// <summary>
        /// Creates a new instance of I480_7CDistributions class
        /// </summary>
        public I480_7CDistributions()
        {
            // EconomicEmergency starts non-null so its computed Subtotal can be read right away.
            EconomicEmergency = new I480_7CEconomicEmergency();
        }
        /// <summary>
        /// Get/Set AmountDistributed.
        /// </summary>
        public decimal AmountDistributed { get; set; }

        /// <summary>
        /// Get/Set TaxableAmount.
        /// </summary>
        public decimal TaxableAmount { get; set; }

        /// <summary>
        /// Get/Set AmountPrepaidSect108_01b9Or1012Db.
        /// </summary>
        public decimal AmountPrepaidSect108_01b9Or1012Db { get; set; }

        /// <summary>
        /// Get/Set BreakdownDeferredContributions.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownDeferredContributions { get; set; }

        /// <summary>
        /// Get/Set BreakdownAfterTaxContributions.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownAfterTaxContributions { get; set; }

        /// <summary>
        /// Get/Set BreakdownIncomeAccretion.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownIncomeAccretion { get; set; }

        /// <summary>
        /// Get/Set BreakdownOthers.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownOthers { get; set; }

        /// <summary>
        /// Get/Set BreakdownTotal.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public decimal BreakdownTotal { get; set; }

        /// <summary>
        /// Get/Set Distribution Code.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string DistributionCode { get; set; }

        /// <summary>
        /// Get/Set After Tax Contributions
        /// </summary>
        public decimal AfterTaxContributions { get; set; }

        /// <summary>
        /// Get/Set Exempt Income
        /// </summary>
        public decimal ExemptIncome { get; set; }

        /// <summary>
        /// Get/Set Economic Emergency Data Group
        /// </summary>
        public I480_7CEconomicEmergency EconomicEmergency { get; set; }

        /// <summary>
        /// Get/Set Tax Withheld In Economic Emergency
        /// </summary>
        public decimal TaxWithheldEconomicEmergency { get; set; }

        /// <summary>
        /// Get/Set Distribution code 1
        /// </summary>
        public string DistributionCode1 { get; set; }

        /// <summary>
        /// Get/Set Distribution code 2
        /// </summary>
        public string DistributionCode2 { get; set; }
    }

    /// <summary>
    /// I480_7CEconomicEmergency class. 
    /// </summary>
    public class I480_7CEconomicEmergency
    {
        /// <summary>
        /// Get/Set Exempt
        /// </summary>
        public decimal Exempt { get; set; }

        /// <summary>
        /// Get/Set Taxable
        /// </summary>
        public decimal Taxable { get; set; }

        /// <summary>
        /// Get/Set Prepayment
        /// </summary>
        public decimal Prepayment { get; set; }

        /// <summary>
        /// Get/Set After Tax Contributions
        /// </summary>
        public decimal AfterTaxContributions { get; set; }

        /// <summary>
        /// Get/Set Subtotal
        /// </summary>
        public decimal Subtotal => Exempt + Taxable + Prepayment + AfterTaxContributions;
    }
}
