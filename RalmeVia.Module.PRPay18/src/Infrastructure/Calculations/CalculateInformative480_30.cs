/*
 * Fills the Total rows of three parts of a withholding return model: Part1 adds fixed income
 * categories, Part2 adds twelve monthly rows, and Part3 adds a variable itemized list.
 * CalculateTotals runs all three parts in order on the same model instance, and Part2 and Part3
 * can also be recalculated on their own. The private helpers are overloads chosen by the part's
 * static type. Part2 also derives a dividends total net of a separate dividends line, and that
 * line is kept only for an existing record.
 */
using System.Linq;
using RalmeVia.Module.PRPay18.Models;

namespace RalmeVia.Module.PRPay18.Infrastructure.Calculations
{
    public class CalculateInformative480_30
    {
        public I480_30NewModel CalculateTotals(I480_30NewModel model, bool isExistingI48030)
        {
            model.Part1.Total.AmountPaid = SumTotalAmountPaid(model.Part1);
            model.Part1.Total.TaxWithheld = SumTotalTaxWithheld(model.Part1);

            model = CalculatePart2Totals(model, isExistingI48030);

            model = CalculatePart3Totals(model);

            return model;
        }

        public I480_30NewModel CalculatePart2Totals(I480_30NewModel model,bool isExistingI48030)
        {
            model.Part2.Total.AmountPaid = SumTotalAmountPaid(model.Part2);
            model.Part2.Total.TaxWithheld = SumTotalTaxWithheld(model.Part2);
            // The Part2 totals above must be computed first, because the lines below read them;
            // when isExistingI48030 is false, the stored Dividends106213 withholding is discarded
            // and set to 0.
            model.Part2.Dividends106213.TaxWithheld = isExistingI48030 ? model.Part2.Dividends106213.TaxWithheld : 0;
            model.Part2.DividendsTotals.AmountPaid = model.Part2.Total.AmountPaid;
            // Withholding net of the Dividends106213 line, floored at 0: a total of 500 with 120
            // on that line gives 380, while 500 with 700 gives 0. The amount paid above is copied
            // with no subtraction.
            model.Part2.DividendsTotals.TaxWithheld = model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld < 0
                                                      ? 0
                                                      : model.Part2.Total.TaxWithheld -
                                                        model.Part2.Dividends106213.TaxWithheld;
            return model;
        }

        public I480_30NewModel CalculatePart3Totals(I480_30NewModel model)
        {
            model.Part3.Total.AmountPaid = SumTotalAmountPaid(model.Part3);
            model.Part3.Total.TaxWithheld = SumTotalTaxWithheld(model.Part3);

            return model;
        }


        #region Helpers

        /// <summary>
        /// Adds the AmountPaid of thirteen fixed Part1 categories; the TaxWithheld helper below
        /// adds the same thirteen, so a new category must be added to both.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_30Part1Model mp1)
        {
            return mp1.SalariesWagesCompensations.AmountPaid + mp1.ServicesRenderedIndependentContractors.AmountPaid +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid + mp1.SaleOfProperty.AmountPaid + mp1.Dividends.AmountPaid + mp1.Dividends10.AmountPaid
                   + mp1.Dividends15.AmountPaid
                   + mp1.Royalties.AmountPaid + mp1.RoyaltiesGreater10Pct.AmountPaid + mp1.Interest.AmountPaid + mp1.Rents.AmountPaid +
                   mp1.PublicShows.AmountPaid + mp1.Others.AmountPaid;
        }

        private decimal SumTotalTaxWithheld(I480_30Part1Model mp1)
        {
            return mp1.SalariesWagesCompensations.TaxWithheld + mp1.ServicesRenderedIndependentContractors.TaxWithheld +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld + mp1.SaleOfProperty.TaxWithheld + mp1.Dividends.TaxWithheld + mp1.Dividends10.TaxWithheld
                   + mp1.Dividends15.TaxWithheld
                   + mp1.Royalties.TaxWithheld + mp1.RoyaltiesGreater10Pct.TaxWithheld + mp1.Interest.TaxWithheld + mp1.Rents.TaxWithheld + 
                   mp1.PublicShows.TaxWithheld + mp1.Others.TaxWithheld;
        }

        private decimal SumTotalAmountPaid(I480_30Part2Model mp2)
        {
            return mp2.January.AmountPaid + mp2.February.AmountPaid + mp2.March.AmountPaid +
                   mp2.April.AmountPaid + mp2.May.AmountPaid + mp2.June.AmountPaid +
                   mp2.July.AmountPaid + mp2.August.AmountPaid + mp2.September.AmountPaid +
                   mp2.October.AmountPaid + mp2.November.AmountPaid + mp2.December.AmountPaid;
        }

        private decimal SumTotalTaxWithheld(I480_30Part2Model mp2)
        {
            return mp2.January.TaxWithheld + mp2.February.TaxWithheld + mp2.March.TaxWithheld +
                   mp2.April.TaxWithheld + mp2.May.TaxWithheld + mp2.June.TaxWithheld +
                   mp2.July.TaxWithheld + mp2.August.TaxWithheld + mp2.September.TaxWithheld +
                   mp2.October.TaxWithheld + mp2.November.TaxWithheld + mp2.December.TaxWithheld;
        }

        /// <summary>
        /// Part3 lines come from a list, so an empty ItemizedTaxWithheld gives 0 for both amount
        /// paid and tax withheld.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_30Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(part3 => part3.TaxReportedByBrokerDealerAmountPaidSubjectWithholding);
        }

        private decimal SumTotalTaxWithheld(I480_30Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(p3 => p3.TaxReportedByBrokerDealerTaxWithheld);
        }

        #endregion
    }
}
