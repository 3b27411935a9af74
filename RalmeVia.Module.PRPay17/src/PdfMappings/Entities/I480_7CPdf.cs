/*
 * Holds one payee's pension or retirement distribution statement as plain auto-properties: payer
 * and payee identity, plan details, distribution type codes, amounts, and a long list of
 * withheld-tax lines by kind and rate. Amounts, codes and rates are all strings, so this class
 * neither computes subtotals nor checks codes. Payee names appear both as PayeeName and as four
 * split parts, and the class keeps them independent.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_7CPdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        public DateTime? AmendedDate { get; set; }
        /// <summary>
        /// DatePensionStarted is nullable, so an unset start stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DatePensionStarted { get; set; }
        public string ConfirmationNumber { get; set; }
        /// <summary>
        /// I480_7C PayerEin
        /// </summary>
        public string PayerEin { get; set; }
        /// <summary>
        /// I480_7C PayerName
        /// </summary>
        public string PayerName { get; set; }
        /// <summary>
        /// I480_7C PayerAddress
        /// </summary>
        public Address PayerAddress { get; set; }
        /// <summary>
        /// I480_7C PayeeSSN
        /// </summary>
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }
        /// <summary>
        /// See PdfUtils and use EnumFormOfDistribution
        /// </summary>
        public string FormOfDistributionId { get; set; }
        /// <summary>
        /// See PdfUtils and use EnumPlanOrAnuityType
        /// </summary>
        public string PlanOrAnnuityTypeId { get; set; }
        /// <summary>
        /// On the Form
        /// </summary>
        public string RolloverContributions { get; set; }
        /// <summary>
        /// On the Form
        /// </summary>
        public string RolloverDistribution { get; set; }
        /// <summary>
        /// On the Form
        /// </summary>
        public string CostOfPensionOrAnnuity { get; set; }
        /// <summary>
        /// Each withheld line encodes its rate in the name, such as 20Pct or 10Pct; the rate is a
        /// label only, and nothing here multiplies an amount by it.
        /// </summary>
        public string TaxWithheldLumpSumDistributions20Pct { get; set; }
        public string TaxWithheldLumpSumDistributions10Pct { get; set; }
        public string TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct { get; set; }
        public string TaxWithheldRolloverRetirementSavingsAccountProgram { get; set; }
        public string TaxWithheldNonresidentDistributions { get; set; }
        public string AmountDistributed { get; set; }
        public string AmountPrepaidSect108_01b9Or1012Db { get; set; }
        /// <summary>
        /// TaxableAmount is a separate stored string, not derived from AmountDistributed or from
        /// any other field here.
        /// </summary>
        public string TaxableAmount { get; set; }
        public string AfterTaxContributions { get; set; }
        public string EconomicEmergencyTaxable { get; set; }
        public string EconomicEmergencyExempt { get; set; }
        public string EconomicEmergencyPrepayment { get; set; }
        public string EconomicEmergencyAfterTaxContributions { get; set; }
        /// <summary>
        /// EconomicEmergencySubtotal is stored rather than summed from the four economic-emergency
        /// lines above, so the caller must keep them consistent.
        /// </summary>
        public string EconomicEmergencySubtotal { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }
        /// <summary>
        /// Any use of this obsolete property raises a build warning, while DistributionCode1 and
        /// DistributionCode2 below carry codes without that mark.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string DistributionCode { get; set; }
        public string DistributionCode1 { get; set; }
        public string DistributionCode2 { get; set; }
        public string TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA { get; set; }
        public string TaxWithheldOtherDistributions { get; set; }
        public string TaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }
        /// <summary>
        /// Both obsolete withheld lines still accept values; the attribute changes only warnings,
        /// not storage.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string TaxWithheldLumpSumDistributions8Pct { get; set; }
        [Obsolete("Obsolete for this version")]
        public string TaxWithheldOtherDistributionsOfNonQualifiedPlans { get; set; }
        public string PayeeFirstName { get; set; }
        public string PayeeMiddleName { get; set; }
        public string PayeeLastName { get; set; }
        public string PayeeSecondLastName { get; set; }
        /// <summary>
        /// On the Form
        /// </summary>
        public string GovernmentalRetirementFund { get; set; }
        /// <summary>
        /// On the Form
        /// </summary>
        public string TaxWithheldAnnuityOrPeriodicPayments { get; set; }
        /// <summary>
        /// ControlNumber and ControlNumberOriginal are independent strings, and setting Amended
        /// does not require either.
        /// </summary>
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        /// <summary>
        /// PlanEid, PlanName and PlanSponsorName describe the plan separately from the payer fields
        /// above, and none of them defaults to the payer's values.
        /// </summary>
        public string PlanEid { get; set; }
        public string PlanName { get; set; }
        public string PlanSponsorName { get; set; }
        public string TaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public string TaxWithheldAnnuities { get; set; }
        public string PayeeEmail { get; set; }
    }
}
