/*
 * Holds the I480_7C amounts as strings. Rollover, pension cost and governmental fund figures come
 * first, followed by tax withheld split by the kind of distribution or payment.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7CAmountViewModel
    {
        public string RolloverContributions { get; set; }
        public string RolloverDistribution { get; set; }
        public string CostOfPensionOrAnnuity { get; set; }
        public string GovernmentalRetirementFund { get; set; }

        /// <summary>
        /// Annuity or periodic payments
        /// </summary>
        public string TaxWithheldAnnuityOrPeriodicPayments { get; set; }
        /// <summary>
        /// Lump sum distributions
        /// </summary>
        public string TaxWithheldLumpSumDistributions20Pct { get; set; }

        /// <summary>
        /// Lump sum distributions
        /// </summary>
        public string TaxWithheldLumpSumDistributions10Pct { get; set; }
        /// <summary>
        /// The 20Pct and 10Pct suffixes put the rate in the name only. No rate is stored or applied
        /// in this model.
        /// </summary>
        public string TaxWithheldOtherDistributionsOfQualifiedPlans10Pct { get; set; }
        public string TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA { get; set; }

        public string TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct { get; set; }
        public string TaxWithheldRolloverRetirementSavingsAccountProgram { get; set; }
        public string TaxWithheldNonresidentDistributions { get; set; }

        public string TaxWithheldOtherDistributions { get; set; }
        /// <summary>
        /// These final withholding fields are plain strings like the rest, with no total field for
        /// them.
        /// </summary>
        public string TaxWithheldPeriodicPaymentsNonQualifiedPlans { get; set; }
        public string TaxWithheldAnnuities { get; set; }
    }
}
