/*
 * Builds and totals a model from yearly summation results. CalculateI4807C1 sets each tax-withheld
 * field to the sum of the same field across all results, and takes TotalTaxWithheld straight from
 * the results' own totals. CalculateTotals then replaces TotalTaxWithheld with the sum of the
 * model's twelve category fields and totals Part2's months. Every method writes into the model
 * passed in and returns that same instance.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative4807C1
    {
        /// <summary>
        /// An empty results list sets every field to 0, because Enumerable.Sum over no decimals
        /// returns 0; a null list makes Sum throw ArgumentNullException.
        /// </summary>
        public I480_7C1NewModel CalculateI4807C1(I480_7C1NewModel model, List<Payment_4807CYearSumationReducer.Result> results)
        {
            model.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = results.Sum(s => s.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans);
            model.TaxWithheldFromLumpSumDistributions20 = results.Sum(s => s.TaxWithheldFromLumpSumDistributions20);
            model.TaxWithheldFromLumpSumDistributions10 = results.Sum(s => s.TaxWithheldFromLumpSumDistributions10);
            model.TaxWithheldDistributionsNonQualifiedPlans = results.Sum(s => s.TaxWithheldDistributionsNonQualifiedPlans);
            model.TaxWithheldOtherDistributionsQualifiedPlans10 = results.Sum(s => s.TaxWithheldOtherDistributionsQualifiedPlans10);
            model.TaxWithheldAnnuities = results.Sum(s => s.TaxWithheldAnnuities);
            model.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = results.Sum(s => s.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount);
            model.TaxWithheldDistributionsRetirementSavingsAccountProgram10 = results.Sum(s => s.TaxWithheldDistributionsRetirementSavingsAccountProgram10);
            model.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = results.Sum(s => s.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10);
            model.TaxWithheldNonresidentsDistributions = results.Sum(s => s.TaxWithheldNonresidentsDistributions);
            model.TaxWithheldOtherDistributions = results.Sum(s => s.TaxWithheldOtherDistributions);
            model.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = results.Sum(s => s.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane);
            // This copies the results' own totals instead of adding the fields above. It can
            // therefore differ from the value CalculateTotals later computes if a result's total
            // does not match its parts.
            model.TotalTaxWithheld = results.Sum(s => s.TotalTaxWithheld);

            return model;
        }

        public I480_7C1NewModel CalculateTotals(I480_7C1NewModel model, bool isExistingI4807C1)
        {
            // Overwrites any TotalTaxWithheld set by CalculateI4807C1 with the sum of the model's
            // own category fields.
            model.TotalTaxWithheld = SumTotalTaxWithheld(model);

            model = CalculatePart2Totals(model, isExistingI4807C1);

            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7C1NewModel model)
        {
            // TotalTaxWithheld itself is not an input, so calling this repeatedly gives the same
            // value; with annuities at 50, lump sum 20 at 30 and the rest at 0, the total is 80.
            return model.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans + model.TaxWithheldFromLumpSumDistributions20 +
                model.TaxWithheldFromLumpSumDistributions10 + model.TaxWithheldDistributionsNonQualifiedPlans +
                model.TaxWithheldOtherDistributionsQualifiedPlans10 + model.TaxWithheldAnnuities +
                model.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount +
                model.TaxWithheldDistributionsRetirementSavingsAccountProgram10 +
                model.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 +
                model.TaxWithheldNonresidentsDistributions +
                model.TaxWithheldOtherDistributions + model.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
        }

        public I480_7C1NewModel CalculatePart2Totals(I480_7C1NewModel model, bool isExistingI4807C1)
        {
            model.Part2.Total = SumTotalTaxWithheld(model.Part2);

            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7C1Part2Model mp2)
        {
            // Adds Part2's twelve months; with only March at 200, Part2.Total becomes 200.
            return mp2.January + mp2.February + mp2.March + mp2.April + mp2.May + mp2.June +
                mp2.July + mp2.August + mp2.September + mp2.October + mp2.November + mp2.December;
        }
    }
}
