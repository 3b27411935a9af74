/*
 * Carries one tax-withheld summary in three forms: I480_7C1NewModel with decimal amounts,
 * I480_7C1EditModel with the same amounts but no Id or TotalCount, and I480_7C1ViewModel with
 * every amount as a string. The amount properties have the same names across the three classes, so
 * values can be paired by name, though the view model needs a string conversion for each one. None
 * of the classes has a constructor or any logic, so nested parts start null and the totals hold
 * whatever the caller stores.
 */
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    /// <summary>
    /// Id, CompanyId and TotalCount are strings. TotalCount is not a number here, so any counting
    /// or arithmetic on it needs parsing by the caller.
    /// </summary>
    public class I480_7C1NewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public decimal TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans { get; set; }
        public decimal TaxWithheldFromLumpSumDistributions20 { get; set; }
        public decimal TaxWithheldFromLumpSumDistributions10 { get; set; }
        public decimal TaxWithheldDistributionsNonQualifiedPlans { get; set; }
        public decimal TaxWithheldOtherDistributionsQualifiedPlans10 { get; set; }
        public decimal TaxWithheldAnnuities { get; set; }
        public decimal TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount { get; set; }
        public decimal TaxWithheldDistributionsRetirementSavingsAccountProgram10 { get; set; }
        public decimal TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 { get; set; }
        public decimal TaxWithheldNonresidentsDistributions { get; set; }
        public decimal TaxWithheldOtherDistributions { get; set; }
        public decimal IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane { get; set; }
        /// <summary>
        /// TotalTaxWithheld is stored, not derived: nothing here adds up the twelve lines above.
        /// Any code that changes one of those lines must also update this value to keep them in
        /// agreement.
        /// </summary>
        public decimal TotalTaxWithheld { get; set; }
        public I480_7C1Part2Model Part2 { get; set; }
    }

    /// <summary>
    /// Lacks Id and TotalCount, so it carries only the values that can be changed. Which record is
    /// being edited is not part of this class.
    /// </summary>
    public class I480_7C1EditModel
    {
        public string CompanyId { get; set; }
        public decimal TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans { get; set; }
        public decimal TaxWithheldFromLumpSumDistributions20 { get; set; }
        public decimal TaxWithheldFromLumpSumDistributions10 { get; set; }
        public decimal TaxWithheldDistributionsNonQualifiedPlans { get; set; }
        public decimal TaxWithheldOtherDistributionsQualifiedPlans10 { get; set; }
        public decimal TaxWithheldAnnuities { get; set; }
        public decimal TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount { get; set; }
        public decimal TaxWithheldDistributionsRetirementSavingsAccountProgram10 { get; set; }
        public decimal TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 { get; set; }
        public decimal TaxWithheldNonresidentsDistributions { get; set; }
        public decimal TaxWithheldOtherDistributions { get; set; }
        public decimal IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane { get; set; }
        public decimal TotalTaxWithheld { get; set; }

        public I480_7C1Part2Model Part1 { get; set; }
    }

    /// <summary>
    /// Mirrors the new model with each amount as a string. Turning these back into decimals
    /// requires parsing, which must deal with null or non-numeric text.
    /// </summary>
    public class I480_7C1ViewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public string TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans { get; set; }
        public string TaxWithheldFromLumpSumDistributions20 { get; set; }
        public string TaxWithheldFromLumpSumDistributions10 { get; set; }
        public string TaxWithheldDistributionsNonQualifiedPlans { get; set; }
        public string TaxWithheldOtherDistributionsQualifiedPlans10 { get; set; }
        public string TaxWithheldAnnuities { get; set; }
        public string TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount { get; set; }
        public string TaxWithheldDistributionsRetirementSavingsAccountProgram10 { get; set; }
        public string TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 { get; set; }
        public string TaxWithheldNonresidentsDistributions { get; set; }
        public string TaxWithheldOtherDistributions { get; set; }
        public string IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane { get; set; }
        public string TotalTaxWithheld { get; set; }
        public I480_7C1Part2ViewModel Part2 { get; set; }
    }
}
