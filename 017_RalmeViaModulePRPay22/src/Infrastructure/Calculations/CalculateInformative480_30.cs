using System.Linq;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// Computes Part 1, Part 2 and Part 3 totals of a 480.30 model; Part 2 must run after its
    /// monthly rows are filled.
    /// </summary>
    public class CalculateInformative480_30
    {
        public I480_30NewModel CalculateTotals(I480_30NewModel model, bool isExistingI48030)
        {
            // The paid total counts two more lines than the withheld total, services rendered
            // outside Puerto Rico and other payments not subject to withholding.
            model.Part1.Total.AmountPaid = SumTotalAmountPaid(model.Part1);
            model.Part1.Total.TaxWithheld = SumTotalTaxWithheld(model.Part1);

            model = CalculatePart2Totals(model, isExistingI48030);
            model = CalculatePart3Totals(model);

            return model;
        }

        public I480_30NewModel CalculatePart2Totals(I480_30NewModel model, bool isExistingI48030)
        {
            model.Part2.Total.AmountPaid = SumTotalAmountPaid(model.Part2);
            model.Part2.Total.TaxWithheld = SumTotalTaxWithheld(model.Part2);

            // The dividend withholding entry is kept only when a return already exists; for a new
            // return it is forced to zero before the subtraction below.
            model.Part2.Dividends106213.TaxWithheld = isExistingI48030 ? model.Part2.Dividends106213.TaxWithheld : decimal.Zero;
            
            // The monthly total is computed first because the dividend totals are derived from it.
            model.Part2.DividendsTotals.AmountPaid = model.Part2.Total.AmountPaid;
            // Subtracts the dividend withholding and floors at zero, e.g. total 300 less 500 gives
            // 0, total 800 less 500 gives 300.
            model.Part2.DividendsTotals.TaxWithheld = model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld < decimal.Zero ? decimal.Zero : model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld;

            return model;
        }

        public I480_30NewModel CalculatePart3Totals(I480_30NewModel model)
        {
            model.Part3.Total.AmountPaid = SumTotalAmountPaid(model.Part3);
            model.Part3.Total.TaxWithheld = SumTotalTaxWithheld(model.Part3);

            return model;
        }

        #region Part 1
        private decimal SumTotalAmountPaid(I480_30Part1Model mp1)
        {
            return mp1.SalariesWagesCompensations.AmountPaid + mp1.ServicesRenderedIndependentContractors.AmountPaid +
                mp1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid + mp1.SaleOfProperty.AmountPaid +
                mp1.Dividends.AmountPaid + mp1.Dividends10.AmountPaid + mp1.Dividends15.AmountPaid +
                mp1.Royalties.AmountPaid + mp1.RoyaltiesGreater10Pct.AmountPaid + mp1.Interest.AmountPaid +
                mp1.Rents.AmountPaid + mp1.PublicShows.AmountPaid + mp1.Others.AmountPaid +
                mp1.PaymentsForServicesRenderedOutsideOfPuertoRico.AmountPaid +
                mp1.OtherPaymentsNotSubjectWithholding.AmountPaid;
        }

        private decimal SumTotalTaxWithheld(I480_30Part1Model mp1)
        {
            return mp1.SalariesWagesCompensations.TaxWithheld + mp1.ServicesRenderedIndependentContractors.TaxWithheld +
                mp1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld + mp1.SaleOfProperty.TaxWithheld +
                mp1.Dividends.TaxWithheld + mp1.Dividends10.TaxWithheld + mp1.Dividends15.TaxWithheld +
                mp1.Royalties.TaxWithheld + mp1.RoyaltiesGreater10Pct.TaxWithheld + mp1.Interest.TaxWithheld +
                mp1.Rents.TaxWithheld + mp1.PublicShows.TaxWithheld + mp1.Others.TaxWithheld;
        }
        #endregion

        #region Part 2
        private decimal SumTotalAmountPaid(I480_30Part2Model mp2)
        {
            return mp2.January.AmountPaid + mp2.February.AmountPaid + mp2.March.AmountPaid + mp2.April.AmountPaid +
                mp2.May.AmountPaid + mp2.June.AmountPaid + mp2.July.AmountPaid + mp2.August.AmountPaid +
                mp2.September.AmountPaid + mp2.October.AmountPaid + mp2.November.AmountPaid + mp2.December.AmountPaid;
        }

        private decimal SumTotalTaxWithheld(I480_30Part2Model mp2)
        {
            return mp2.January.TaxWithheld + mp2.February.TaxWithheld + mp2.March.TaxWithheld + mp2.April.TaxWithheld +
                mp2.May.TaxWithheld + mp2.June.TaxWithheld + mp2.July.TaxWithheld + mp2.August.TaxWithheld +
                mp2.September.TaxWithheld + mp2.October.TaxWithheld + mp2.November.TaxWithheld + mp2.December.TaxWithheld;
        }
        #endregion

        #region Part 3
        /// <summary>
        /// Adds the amount subject to withholding from each broker entry; an empty list gives zero,
        /// a null list throws.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_30Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(part3 => part3.TaxReportedByBrokerDealerAmountPaidSubjectWithholding);
        }

        /// <summary>
        /// Adds the tax withheld by each broker entry, with the same empty and null behaviour as
        /// the paid total.
        /// </summary>
        private decimal SumTotalTaxWithheld(I480_30Part3Model model)
        {
             return model.ItemizedTaxWithheld.Sum(p3 => p3.TaxReportedByBrokerDealerTaxWithheld);
        }
        #endregion
    }
}
