/*
 * Holds the text, enums and flags for one I480_7C PDF, covering the payer, the payee, the plan and
 * the distribution and withholding amounts. Money values are strings and are never summed or
 * parsed here, so subtotals such as EconomicEmergencySubtotal must arrive already worked out.
 * Three properties carry the Obsolete attribute yet still store values. The Amended and Deleted
 * switches are independent, and nothing in the class keeps them apart.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_7CPdf
    {
        /// <summary>
        ///     Indicates if the watermark should be printed in the final pdf
        /// </summary>
        public bool PrintWatermark { get; set; }

        /// <summary>
        ///     Whether the amended section should show
        /// </summary>
        public bool Amended { get; set; }

        /// <summary>
        ///     Whether the deleted section should show (for deleting forms)
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// Null means no amended date; it is set independently of Amended.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        /// <summary>
        ///     Payer (Retirement Plan or Annuity)
        /// </summary>
        public DateTime? DatePensionStarted { get; set; }

        public string ConfirmationNumber { get; set; }
        public string PayerEin { get; set; }
        public string PayerName { get; set; }
        public Address PayerAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }
        /// <summary>
        /// Nullable, so null means no retirement plan type has been chosen.
        /// </summary>
        public RetirementPlansAndAnnuitiesType? RetirementPlansAndAnnuitiesTypeId { get; set; }
        public string FormOfDistributionId { get; set; }
        /// <summary>
        /// Not nullable, so an unset value is the enum's zero value rather than null.
        /// </summary>
        public IndicatePurpose IndicatePurpose { get; set; }
        /// <summary>
        /// A separate flag; it is not derived from PlanOrAnnuityTypeId.
        /// </summary>
        public bool KeoghPlan { get; set; }
        public string PlanOrAnnuityTypeId { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverDistribution { get; set; }
        public string CostOfPensionOrAnnuity { get; set; }
        /// <summary>
        /// Each withholding line has its own string property, one per rate or case, and none of
        /// them is derived from another.
        /// </summary>
        public string TaxWithheldLumpSumDistributions20Pct { get; set; }
        public string TaxWithheldLumpSumDistributions10Pct { get; set; }
        public string TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct { get; set; }
        public string TaxWithheldRolloverRetirementSavingsAccountProgram { get; set; }

        public string TaxWithheldNonresidentDistributions { get; set; }

        public string AmountDistributed { get; set; }
        public string AmountPrepaidSect108_01b9Or1012Db { get; set; }
        public string TaxableAmount { get; set; }
        public string AfterTaxContributions { get; set; }
        public string EconomicEmergencyTaxable { get; set; }
        public string EconomicEmergencyExempt { get; set; }
        public string EconomicEmergencyPrepayment { get; set; }
        public string EconomicEmergencyAfterTaxContributions { get; set; }
        public string ExemptIncome { get; set; }
        /// <summary>
        /// Not computed from the four economic emergency amounts above; the caller supplies the
        /// subtotal.
        /// </summary>
        public string EconomicEmergencySubtotal { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }

        /// <summary>
        /// Marked Obsolete, so any use raises a build warning, but it can still be read and
        /// written; DistributionCode1 and DistributionCode2 sit beside it.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string DistributionCode { get; set; }

        /// <summary>
        /// Two codes are kept as separate strings, with no check that they differ or are both set.
        /// </summary>
        public string DistributionCode1 { get; set; }
        public string DistributionCode2 { get; set; }
        public string TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA { get; set; }
        public string TaxWithheldOtherDistributions { get; set; }
        public string TaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }

        /// <summary>
        /// Obsolete like DistributionCode; it still holds any value assigned to it.
        /// </summary>
        [Obsolete("Obsolete for this version")]
        public string TaxWithheldLumpSumDistributions8Pct { get; set; }

        [Obsolete("Obsolete for this version")]
        public string TaxWithheldOtherDistributionsOfNonQualifiedPlans { get; set; }

        /// <summary>
        /// These name parts sit beside PayeeName, and neither form is built from the other here.
        /// </summary>
        public string PayeeFirstName { get; set; }
        public string PayeeMiddleName { get; set; }
        public string PayeeLastName { get; set; }
        public string PayeeSecondLastName { get; set; }
        public string GovernmentalRetirementFund { get; set; }
        public string TaxWithheldAnnuityOrPeriodicPayments { get; set; }
        /// <summary>
        /// Kept together with ControlNumberOriginal so an amended form can carry both numbers.
        /// </summary>
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }
        public string PlanEid { get; set; }
        public string PlanName { get; set; }
        public string PlanSponsorName { get; set; }
        public string TaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public string TaxWithheldAnnuities { get; set; }
        public string PayeeEmail { get; set; }
    }
}
