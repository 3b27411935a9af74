using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7C1
    /// </summary>
    public class I480_7C1 : RavenEntity
    {
        /// <summary>
        /// Creates a new instance of I480_7C1 Class.
        /// </summary>
        public I480_7C1()
        {
            // Part2 starts non-null for new instances.
            Part2 = new I480_7C1Part2();
        }

        /// <summary>
        /// Get/Set Related CompanyId
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// Get/Set Total Count
        /// </summary>
        public string TotalCount { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans
        /// </summary>
        public decimal TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldFromLumpSumDistributions20
        /// </summary>
        public decimal TaxWithheldFromLumpSumDistributions20 { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldFromLumpSumDistributions10
        /// </summary>
        public decimal TaxWithheldFromLumpSumDistributions10 { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldDistributionsNonQualifiedPlans
        /// </summary>
        public decimal TaxWithheldDistributionsNonQualifiedPlans { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldOtherDistributionsQualifiedPlans10
        /// </summary>
        public decimal TaxWithheldOtherDistributionsQualifiedPlans10 { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldAnnuities
        /// </summary>
        public decimal TaxWithheldAnnuities { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount
        /// </summary>
        public decimal TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldDistributionsRetirementSavingsAccountProgram10
        /// </summary>
        public decimal TaxWithheldDistributionsRetirementSavingsAccountProgram10 { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10
        /// </summary>
        public decimal TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldNonresidentsDistributions
        /// </summary>
        public decimal TaxWithheldNonresidentsDistributions { get; set; }

        /// <summary>
        /// Get/Set TaxWithheldOtherDistributions
        /// </summary>
        public decimal TaxWithheldOtherDistributions { get; set; }

        /// <summary>
        /// Get/Set IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane
        /// </summary>
        public decimal IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane { get; set; }

        /// <summary>
        /// Get/Set TotalTaxWithheld
        /// </summary>
        public decimal TotalTaxWithheld { get; set; }

        /// <summary>
        /// Get/Set Part 2 Data
        /// </summary>
        public I480_7C1Part2 Part2 { get; set; }
    }
}
