/*
 * Computes two totals on a model in place. SubtotalTaxWithheldEducationalContributionAccounts adds
 * Interests17Prc and IncomeFromSourcesWithingPr17Prc, and Part3.Total adds Part3's twelve monthly
 * amounts. CalculatePart3Totals can total Part3 again without touching the subtotal.
 */
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative4807B17B
    {
        public I480_7B17BNewModel CalculateTotals(I480_7B17BNewModel model)
        {
            model.SubtotalTaxWithheldEducationalContributionAccounts = SumTotalTaxWithheld(model);

            model = CalculatePart3Totals(model);

            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7B17BNewModel model)
        {
            // Only these two fields are added; no other amount on the model affects the subtotal.
            return model.Interests17Prc + model.IncomeFromSourcesWithingPr17Prc;
        }

        public I480_7B17BNewModel CalculatePart3Totals(I480_7B17BNewModel model)
        {
            model.Part3.Total = SumTotalTaxWithheld(model.Part3);

            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7B17BPart3Model mp2)
        {
            return mp2.January + mp2.February + mp2.March + mp2.April + mp2.May + mp2.June +
                mp2.July + mp2.August + mp2.September + mp2.October + mp2.November + mp2.December;
        }
    }
}
