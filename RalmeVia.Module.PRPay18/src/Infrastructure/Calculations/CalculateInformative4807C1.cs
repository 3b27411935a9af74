/*
 * Builds the annual distribution withholding model in two ways: CalculateI4807C1 sums twelve
 * category fields and TotalTaxWithheld across a list of yearly reducer results, while
 * CalculateTotals rebuilds TotalTaxWithheld from the twelve category fields already on the model.
 * Both change the instance passed in and return that same instance, so callers can chain them. The
 * list path takes TotalTaxWithheld from the results' own totals, so only CalculateTotals makes the
 * total equal the category sum.
 */
using System.Collections.Generic;
using System.Linq;

using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Module.PRPay18.Data.Reducers;


namespace RalmeVia.Module.PRPay18.Infrastructure.Calculations
{
    public class CalculateInformative4807C1
    {
        /// <summary>
        /// Each field is summed on its own; an empty results list sets all thirteen fields to 0,
        /// and a null list makes Sum throw.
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

            // Example: results with TotalTaxWithheld of 40 and 60 give 100 here, even if their
            // category fields add up to something else.
            model.TotalTaxWithheld = results.Sum(s => s.TotalTaxWithheld);

            return model;
        }


        public I480_7C1NewModel CalculateTotals(I480_7C1NewModel model)
        {
            model.TotalTaxWithheld = SumTotalTaxWithheld(model);
            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7C1NewModel model)
        {
            // Adds exactly the twelve category fields written in CalculateI4807C1; a category
            // added to the model must also be added here, or the total will leave it out.
            return model.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans + model.TaxWithheldFromLumpSumDistributions20 + model.TaxWithheldFromLumpSumDistributions10 +
                   model.TaxWithheldDistributionsNonQualifiedPlans + model.TaxWithheldOtherDistributionsQualifiedPlans10 +
                   model.TaxWithheldAnnuities + model.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount + model.TaxWithheldDistributionsRetirementSavingsAccountProgram10 +
                   model.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 +
                   model.TaxWithheldNonresidentsDistributions + model.TaxWithheldOtherDistributions +
                   model.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
        }
    }
}
