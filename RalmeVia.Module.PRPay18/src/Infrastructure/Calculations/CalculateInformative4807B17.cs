/*
 * Produces the yearly withholding summary model in one of two ways: by summing each category
 * across a list of reducer results, or by recomputing Total from the six category fields already
 * set on the model. The list-based method sums each result's own Total rather than adding the
 * categories, so calling CalculateTotals afterwards replaces that figure with the category sum.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay18.Data.Reducers;
using RalmeVia.Module.PRPay18.Models;

namespace RalmeVia.Module.PRPay18.Infrastructure.Calculations
{
    public class CalculateInformative4807B17
    {
        public I480_7B17NewModel CalculateI4807C1(I480_7B17NewModel model, List<Payment_4807YearSumationReducer.Result> results)
        {
            // With an empty list every field becomes 0, because LINQ Sum returns 0 for no
            // elements; the passed model is changed in place and also returned.
            model.Interests17Prc = results.Sum(s => s.Interests17Prc);
            model.IncomeFromSourcesWithingPr17Prc = results.Sum(s => s.IncomeFromSourcesWithingPr17Prc);
            model.IncomeFromGovermentPensioners = results.Sum(s => s.IncomeFromGovermentPensioners);
            model.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency =
                results.Sum(s => s.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency);
            model.Nonresidents = results.Sum(s => s.Nonresidents);
            model.PenaltyWithheld = results.Sum(s => s.PenaltyWithheld);

            model.Total = results.Sum(s => s.Total);

            return model;
        }

        public I480_7B17NewModel CalculateTotals(I480_7B17NewModel model)
        {
            model.Total = SumTotalTaxWithheld(model);
            return model;
        }

        private decimal SumTotalTaxWithheld(I480_7B17NewModel model)
        {
            return model.Interests17Prc + model.IncomeFromSourcesWithingPr17Prc + model.IncomeFromGovermentPensioners +
                   model.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency + model.Nonresidents + model.PenaltyWithheld;
        }
    }
}
