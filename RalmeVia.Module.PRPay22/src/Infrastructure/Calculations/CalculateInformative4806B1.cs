/*
 * Fills an I480_6B1 return model from yearly payment sums keyed by pay date and then derives its
 * totals. GetNewI4806B1 runs the totals saga through the bus, maps an empty entity to the model,
 * copies the sums in with CalculateI4806B1, and calls CalculateTotals with isExistingI4806B1
 * false. CalculateTotals sets the Part 1 total from its nine lines, the Part 2 total from its
 * twelve months, the Part 2 dividend totals, and the Part 3 total from its itemized rows. The
 * isExistingI4806B1 flag decides whether the Part 2 Dividends106213 withholding is kept or set to
 * zero. The overloads without the flag pass true. Every method changes the model it receives and
 * returns that same instance.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative4806B1
    {
        /// <summary>
        /// A new return for one company: the year's sums from the saga, then the totals. The
        /// model is mapped from a new entity so every line and month exists.
        /// </summary>
        public I480_6B1NewModel GetNewI4806B1(string companyId)
        {
            // Each result row carries a PayDate and the paid and withheld amounts for each line.
            var results = simplyCQRS.Bus.Execute<List<Payment_4806ABYearSumationReducer.Result>>(new I4806B1CalculateTotalsToDateSaga() { CompanyId = companyId });
            var model = CalculateI4806B1(Mapper.Map<I480_6B1NewModel>(new I480_6B1()), results);
            // Passing false zeroes the Dividends106213 withholding on a new return.
            model = CalculateTotals(model, false);
            return model;
        }

        /// <summary>
        /// Fills only the amounts paid and withheld of Part 1 and the months of Part 2 from the
        /// results; credits and deposits stay as they are on the model.
        /// </summary>
        public I480_6B1NewModel CalculateI4806B1(I480_6B1NewModel model, List<Payment_4806ABYearSumationReducer.Result> results)
        {
            // Part 1 lines sum every result, whatever its month.
            model.Part1.PaymentsJudicial.AmountPaid = results.Sum(s => s.PaidPaymentsJudicial);
            model.Part1.PaymentsJudicial.TaxWithheld = results.Sum(s => s.WithheldPaymentsJudicial);
            model.Part1.DividendsSubjectPreferentialRateSpecialAct.AmountPaid = results.Sum(s => s.PaidDividendsWithhold10);
            model.Part1.DividendsSubjectPreferentialRateSpecialAct.TaxWithheld = results.Sum(s => s.WithheldDividendsWithhold10);
            model.Part1.DividendsWithhold15.AmountPaid = results.Sum(s => s.PaidDividendsWithhold15);
            model.Part1.DividendsWithhold15.TaxWithheld = results.Sum(s => s.WithheldDividendsWithhold15);
            model.Part1.CompensationPaidSport.AmountPaid = results.Sum(s => s.PaidCompensationPaidSport);
            model.Part1.CompensationPaidSport.TaxWithheld = results.Sum(s => s.WithheldCompensationPaidSport);
            model.Part1.InterestSection04.AmountPaid = results.Sum(s => s.PaidInterestSection04);
            model.Part1.InterestSection04.TaxWithheld = results.Sum(s => s.WithheldInterestSection04);
            model.Part1.InterestSection05B.AmountPaid = results.Sum(s => s.PaidInterestSection05B);
            model.Part1.InterestSection05B.TaxWithheld = results.Sum(s => s.WithheldInterestSection05B);
            model.Part1.DividendsIndustrial.AmountPaid = results.Sum(s => s.PaidDividendsIndustrial);
            model.Part1.DividendsIndustrial.TaxWithheld = results.Sum(s => s.WithheldDividendsIndustrial);
            model.Part1.DividendsAct142017.AmountPaid = results.Sum(s => s.PaidDividendsAct142017);
            model.Part1.DividendsAct142017.TaxWithheld = results.Sum(s => s.WithheldDividendsAct142017);
            model.Part1.OtherPayments.AmountPaid = results.Sum(s => s.PaidOtherPayments);
            model.Part1.OtherPayments.TaxWithheld = results.Sum(s => s.WithheldOtherPayments);
            // When CalculateTotals runs afterwards, as in GetNewI4806B1, these two values are
            // replaced by the sum of the nine lines.
            model.Part1.Total.AmountPaid = results.Sum(s => s.PaidTotal);
            model.Part1.Total.TaxWithheld = results.Sum(s => s.WithheldTotal);

            // Months are matched on PayDate.Month only, so results from different years in the
            // same month are added together.
            model.Part2.January.AmountPaid = results.Where(w => w.PayDate.Month == 1).Sum(s => s.PaidTotal);
            model.Part2.January.TaxWithheld = results.Where(w => w.PayDate.Month == 1).Sum(s => s.WithheldTotal);
            model.Part2.February.AmountPaid = results.Where(w => w.PayDate.Month == 2).Sum(s => s.PaidTotal);
            model.Part2.February.TaxWithheld = results.Where(w => w.PayDate.Month == 2).Sum(s => s.WithheldTotal);
            model.Part2.March.AmountPaid = results.Where(w => w.PayDate.Month == 3).Sum(s => s.PaidTotal);
            model.Part2.March.TaxWithheld = results.Where(w => w.PayDate.Month == 3).Sum(s => s.WithheldTotal);
            model.Part2.April.AmountPaid = results.Where(w => w.PayDate.Month == 4).Sum(s => s.PaidTotal);
            model.Part2.April.TaxWithheld = results.Where(w => w.PayDate.Month == 4).Sum(s => s.WithheldTotal);
            model.Part2.May.AmountPaid = results.Where(w => w.PayDate.Month == 5).Sum(s => s.PaidTotal);
            model.Part2.May.TaxWithheld = results.Where(w => w.PayDate.Month == 5).Sum(s => s.WithheldTotal);
            model.Part2.June.AmountPaid = results.Where(w => w.PayDate.Month == 6).Sum(s => s.PaidTotal);
            model.Part2.June.TaxWithheld = results.Where(w => w.PayDate.Month == 6).Sum(s => s.WithheldTotal);
            model.Part2.July.AmountPaid = results.Where(w => w.PayDate.Month == 7).Sum(s => s.PaidTotal);
            model.Part2.July.TaxWithheld = results.Where(w => w.PayDate.Month == 7).Sum(s => s.WithheldTotal);
            model.Part2.August.AmountPaid = results.Where(w => w.PayDate.Month == 8).Sum(s => s.PaidTotal);
            model.Part2.August.TaxWithheld = results.Where(w => w.PayDate.Month == 8).Sum(s => s.WithheldTotal);
            model.Part2.September.AmountPaid = results.Where(w => w.PayDate.Month == 9).Sum(s => s.PaidTotal);
            model.Part2.September.TaxWithheld = results.Where(w => w.PayDate.Month == 9).Sum(s => s.WithheldTotal);
            model.Part2.October.AmountPaid = results.Where(w => w.PayDate.Month == 10).Sum(s => s.PaidTotal);
            model.Part2.October.TaxWithheld = results.Where(w => w.PayDate.Month == 10).Sum(s => s.WithheldTotal);
            model.Part2.November.AmountPaid = results.Where(w => w.PayDate.Month == 11).Sum(s => s.PaidTotal);
            model.Part2.November.TaxWithheld = results.Where(w => w.PayDate.Month == 11).Sum(s => s.WithheldTotal);
            model.Part2.December.AmountPaid = results.Where(w => w.PayDate.Month == 12).Sum(s => s.PaidTotal);
            model.Part2.December.TaxWithheld = results.Where(w => w.PayDate.Month == 12).Sum(s => s.WithheldTotal);
            // CalculatePart2Totals later replaces these with the sum of the twelve months.
            model.Part2.Total.AmountPaid = results.Sum(s => s.PaidTotal);
            model.Part2.Total.TaxWithheld = results.Sum(s => s.WithheldTotal);

            return model;
        }

        /// <summary>
        /// Clears the credit from previous year of every Part 1 line and recalculates the totals.
        /// </summary>
        public I480_6B1NewModel ClearCredits(I480_6B1NewModel model)
        {
            // Covers the nine lines and the total.
            model.Part1.PaymentsJudicial.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsSubjectPreferentialRateSpecialAct.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsWithhold15.CreditFromPreviousYear = decimal.Zero;
            model.Part1.CompensationPaidSport.CreditFromPreviousYear = decimal.Zero;
            model.Part1.InterestSection04.CreditFromPreviousYear = decimal.Zero;
            model.Part1.InterestSection05B.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsIndustrial.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsAct142017.CreditFromPreviousYear = decimal.Zero;
            model.Part1.OtherPayments.CreditFromPreviousYear = decimal.Zero;
            model.Part1.Total.CreditFromPreviousYear = decimal.Zero;

            // This overload passes true, so the existing Dividends106213 withholding is kept.
            return CalculateTotals(model);
        }

        /// <summary>
        /// The callers that hold a return already (stored or posted) keep its dividend
        /// withholding, as on an existing return.
        /// </summary>
        public I480_6B1NewModel CalculateTotals(I480_6B1NewModel model)
        {
            return CalculateTotals(model, true);
        }

        /// <summary>
        /// Passes true, which keeps the stored Dividends106213 withholding.
        /// </summary>
        public I480_6B1NewModel CalculatePart2Totals(I480_6B1NewModel model)
        {
            return CalculatePart2Totals(model, true);
        }

        /// <summary>
        /// Part 1 totals add AmountPaid and TaxWithheld only, and CreditFromPreviousYear is not
        /// summed. Each part's total is built from that part's own data, so the order of the three
        /// steps does not change the result.
        /// </summary>
        public I480_6B1NewModel CalculateTotals(I480_6B1NewModel model, bool isExistingI4806B1)
        {
            model.Part1.Total.AmountPaid = SumTotalAmountPaid(model.Part1);
            model.Part1.Total.TaxWithheld = SumTotalTaxWithheld(model.Part1);
            model = CalculatePart2Totals(model, isExistingI4806B1);
            model = CalculatePart3Totals(model);
            return model;
        }

        /// <summary>
        /// Adds the nine Part 1 lines; Total itself is left out.
        /// </summary>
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

        /// <summary>
        /// The Part 2 total comes from the months. DividendsTotals copies the paid total, and its
        /// withholding is the total withheld minus Dividends106213, never below 0: 500 − 200 gives
        /// 300, and 500 − 700 gives 0. The Dividends106213 AmountPaid is not changed.
        /// </summary>
        public I480_6B1NewModel CalculatePart2Totals(I480_6B1NewModel model, bool isExistingI4806B1)
        {
            model.Part2.Total.AmountPaid = SumTotalAmountPaid(model.Part2);
            model.Part2.Total.TaxWithheld = SumTotalTaxWithheld(model.Part2);

            model.Part2.Dividends106213.TaxWithheld = isExistingI4806B1 ? model.Part2.Dividends106213.TaxWithheld : 0;
            model.Part2.DividendsTotals.AmountPaid = model.Part2.Total.AmountPaid;
            model.Part2.DividendsTotals.TaxWithheld = (model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld) < 0 ? 0.00M : model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld;

            return model;
        }

        /// <summary>
        /// An empty ItemizedTaxWithheld list gives totals of 0; a null list makes Enumerable.Sum
        /// throw.
        /// </summary>
        public I480_6B1NewModel CalculatePart3Totals(I480_6B1NewModel model)
        {
            model.Part3.Total.AmountPaid = SumTotalAmountPaid(model.Part3);
            model.Part3.Total.TaxWithheld = SumTotalTaxWithheld(model.Part3);
            return model;
        }

        /// <summary>
        /// The overload is chosen by the part model type; this one adds the twelve months.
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
        /// Adds the broker-dealer amount paid subject to withholding from every itemized row.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_6B1Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(part3 => part3.TaxReportedByBrokerDealerAmountPaidSubjectWithholding);
        }

        /// <summary>
        /// Adds the broker-dealer tax withheld from every itemized row.
        /// </summary>
        private decimal SumTotalTaxWithheld(I480_6B1Part3Model model)
        {
            return model.ItemizedTaxWithheld.Sum(p3 => p3.TaxReportedByBrokerDealerTaxWithheld);
        }
    }
}
