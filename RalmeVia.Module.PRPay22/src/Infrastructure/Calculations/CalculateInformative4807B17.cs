/*
 * Computes two totals on a model in place. Total adds six top-level amounts, including
 * PenaltyWithheld, and Part3.Total adds Part3's twelve monthly amounts. CalculateTotals runs both
 * steps. CalculatePart3Totals is public, so Part3 can be totalled again on its own after a month
 * changes.
 */
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative4807B17
    {
        public I480_7B17NewModel CalculateTotals(I480_7B17NewModel model)
        {
            model.Total = SumTotalTaxWithheld(model);

            // Part3's total does not read the top-level Total, so these two steps could run in
            // either order.
            model = CalculatePart3Totals(model);

            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7B17NewModel model)
        {
            return model.Interests17Prc + model.IncomeFromSourcesWithingPr17Prc + model.IncomeFromGovermentPensioners +
                model.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency + model.Nonresidents + model.PenaltyWithheld;
        }

        public I480_7B17NewModel CalculatePart3Totals(I480_7B17NewModel model)
        {
            model.Part3.Total = SumTotalTaxWithheld(model.Part3);

            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7B17Part3Model mp2)
        {
            // January through December each count once; with only June at 100 and every other
            // month at 0, Part3.Total becomes 100.
            return mp2.January + mp2.February + mp2.March + mp2.April + mp2.May + mp2.June +
                mp2.July + mp2.August + mp2.September + mp2.October + mp2.November + mp2.December;
        }
    }
}
