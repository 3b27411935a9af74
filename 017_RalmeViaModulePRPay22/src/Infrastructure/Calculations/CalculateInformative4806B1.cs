using System.Linq;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative4806B1
    {
        /// <summary>
        /// Part 1 is summed before Part 2 and Part 3; each part writes only its own totals.
        /// </summary>
        public I480_6B1NewModel CalculateTotals(I480_6B1NewModel model, bool isExistingI4806B1)
        {
            model.Part1.Total.AmountPaid = SumTotalAmountPaid(model.Part1);
            model.Part1.Total.TaxWithheld = SumTotalTaxWithheld(model.Part1);
            model = CalculatePart2Totals(model, isExistingI4806B1);
            model = CalculatePart3Totals(model);
            return model;
        }

        private decimal SumTotalAmountPaid(I480_6B1Part1Model mp1)
        {
            return mp1.PaymentsJudicial.AmountPaid +
                   mp1.DividendsSubjectPreferentialRateSpecialAct.AmountPaid +
                   mp1.DividendsWithhold15.AmountPaid +
                   mp1.CompensationPaidSport.AmountPaid +
                   mp1.InterestSection04.AmountPaid +
                   mp1.InterestSection05B.AmountPaid +
                   mp1.DividendsIndustrial.AmountPaid +
                   mp1.DividendsAct142017.AmountPaid +
                   mp1.OtherPayments.AmountPaid;
        }

        private decimal SumTotalTaxWithheld(I480_6B1Part1Model mp1)
        {
            return mp1.PaymentsJudicial.TaxWithheld +
                   mp1.DividendsSubjectPreferentialRateSpecialAct.TaxWithheld +
                   mp1.DividendsWithhold15.TaxWithheld +
                   mp1.CompensationPaidSport.TaxWithheld +
                   mp1.InterestSection04.TaxWithheld +
                   mp1.InterestSection05B.TaxWithheld +
                   mp1.DividendsIndustrial.TaxWithheld +
                   mp1.DividendsAct142017.TaxWithheld +
                   mp1.OtherPayments.TaxWithheld;
        }

        public I480_6B1NewModel CalculatePart2Totals(I480_6B1NewModel model, bool isExistingI4806B1)
        {
            model.Part2.Total.AmountPaid = SumTotalAmountPaid(model.Part2);
            model.Part2.Total.TaxWithheld = SumTotalTaxWithheld(model.Part2);

            // The Dividends106213 withholding is kept only on an existing return; on a new one it
            // is reset to zero before being subtracted.
            model.Part2.Dividends106213.TaxWithheld = isExistingI4806B1 ? model.Part2.Dividends106213.TaxWithheld : 0;
            model.Part2.DividendsTotals.AmountPaid = model.Part2.Total.AmountPaid;
            // The subtraction is clamped so dividend withholding never goes negative. For example,
            // 100 withheld less 150 gives 0.
            model.Part2.DividendsTotals.TaxWithheld = (model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld) < 0 ? 0.00M : model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld;

            return model;
        }

        public I480_6B1NewModel CalculatePart3Totals(I480_6B1NewModel model)
        {
            model.Part3.Total.AmountPaid = SumTotalAmountPaid(model.Part3);
            model.Part3.Total.TaxWithheld = SumTotalTaxWithheld(model.Part3);
            return model;
        }

        /// <summary>
        /// The twelve monthly amounts are added; no month may be null.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_6B1Part2Model mp2)
        {
            return mp2.January.AmountPaid + mp2.February.AmountPaid + mp2.March.AmountPaid +
                   mp2.April.AmountPaid + mp2.May.AmountPaid + mp2.June.AmountPaid + mp2.July.AmountPaid +
                   mp2.August.AmountPaid + mp2.September.AmountPaid + mp2.October.AmountPaid + mp2.November.AmountPaid +
                   mp2.December.AmountPaid;
        }

        private decimal SumTotalTaxWithheld(I480_6B1Part2Model mp2)
        {
            return mp2.January.TaxWithheld + mp2.February.TaxWithheld + mp2.March.TaxWithheld +
                   mp2.April.TaxWithheld + mp2.May.TaxWithheld + mp2.June.TaxWithheld + mp2.July.TaxWithheld +
                   mp2.August.TaxWithheld + mp2.September.TaxWithheld + mp2.October.TaxWithheld + mp2.November.TaxWithheld +
                   mp2.December.TaxWithheld;
        }

        /// <summary>
        /// An empty itemized list sums to 0.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_6B1Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(part3 => part3.TaxReportedByBrokerDealerAmountPaidSubjectWithholding);
        }

        private decimal SumTotalTaxWithheld(I480_6B1Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(p3 => p3.TaxReportedByBrokerDealerTaxWithheld);
        }
    }
}
