/*
 * Produces and totals a three-part model. GetNewI480_30 executes a saga on the Bus to get yearly
 * summation results, each carrying a PayDate, for one company. CalculateI480_30 then fills Part1's
 * category rows and Part2's monthly rows from those results, and the model is totalled with
 * isExistingI48030 false. CalculateTotals recomputes Part1's total from its rows, then Part2's
 * monthly total and dividend lines, then Part3's total from its itemized list. ClearCredits zeroes
 * the Part1 credits before totalling again, and every method changes the passed model in place and
 * returns it.
 */
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative480_30
    {
        public I480_30NewModel GetNewI480_30(string companyId)
        {
            // The list returned by the saga is the only data behind the new model; CompanyId is
            // the only value set on the request.
            var results = Bus.Execute<List<Payment_4806CYearSumationReducer.Result>>(new I480_30CalculateTotalsToDateSaga { CompanyId = companyId });

            var model = CalculateI480_30(new I480_30NewModel(), results);
            // Passing false makes CalculatePart2Totals zero Dividends106213.TaxWithheld, so a new
            // model starts with DividendsTotals.TaxWithheld equal to Part2's full withheld total.
            model = CalculateTotals(model, false);

            return model;
        }

        /// <summary>
        /// Each Part1 row gets the sum of its paid and withheld fields over every result.
        /// Dividends10, Dividends15, PaymentsForServicesRenderedOutsideOfPuertoRico,
        /// OtherPaymentsNotSubjectWithholding and all credit fields are not set here and keep
        /// whatever the model held.
        /// </summary>
        public I480_30NewModel CalculateI480_30(I480_30NewModel model, List<Payment_4806CYearSumationReducer.Result> results)
        {
            // | 1 |
            model.Part1.SalariesWagesCompensations.AmountPaid = results.Sum(s => s.AmountPaidSalariesWagesCompensations);
            model.Part1.SalariesWagesCompensations.TaxWithheld = results.Sum(s => s.AmountWithheldSalariesWagesCompensations);

            // | 2 |
            model.Part1.ServicesRenderedIndependentContractors.AmountPaid = results.Sum(s => s.AmountPaidServicesRenderedIndependentContractors);
            model.Part1.ServicesRenderedIndependentContractors.TaxWithheld = results.Sum(s => s.AmountWithheldServicesRenderedIndependentContractors);

            // | 3 |
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid = results.Sum(s => s.AmountPaidCompensationPaidByIntlAsscFedSportTeam);
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld = results.Sum(s => s.AmountWithheldCompensationPaidByIntlAsscFedSportTeam);

            // | 4 |
            model.Part1.SaleOfProperty.AmountPaid = results.Sum(s => s.AmountPaidSaleOfProperty);
            model.Part1.SaleOfProperty.TaxWithheld = results.Sum(s => s.AmountWithheldSaleOfProperty);

            // | 5 |
            model.Part1.Dividends.AmountPaid = results.Sum(s => s.AmountPaidDividends);
            model.Part1.Dividends.TaxWithheld = results.Sum(s => s.AmountWithheldDividends);

            // | 6 |
            model.Part1.Royalties.AmountPaid = results.Sum(s => s.AmountPaidRoyalties);
            model.Part1.Royalties.TaxWithheld = results.Sum(s => s.AmountWithheldRoyalties);

            // | 7 |
            model.Part1.RoyaltiesGreater10Pct.AmountPaid = results.Sum(s => s.AmountPaidRoyaltiesGreater10Pct);
            model.Part1.RoyaltiesGreater10Pct.TaxWithheld = results.Sum(s => s.AmountWithheldRoyaltiesGreater10Pct);

            // | 8 |
            model.Part1.Interest.AmountPaid = results.Sum(s => s.AmountPaidInterest);
            model.Part1.Interest.TaxWithheld = results.Sum(s => s.AmountWithheldInterest);

            // | 9 |
            model.Part1.Rents.AmountPaid = results.Sum(s => s.AmountPaidRents);
            model.Part1.Rents.TaxWithheld = results.Sum(s => s.AmountWithheldRents);

            // | 10 |
            model.Part1.PublicShows.AmountPaid = results.Sum(s => s.AmountPaidPublicShows);
            model.Part1.PublicShows.TaxWithheld = results.Sum(s => s.AmountWithheldPublicShows);

            // | 11 |
            model.Part1.Others.AmountPaid = results.Sum(s => s.AmountPaidOthers);
            model.Part1.Others.TaxWithheld = results.Sum(s => s.AmountWithheldOthers);

            // | 12 |
            model.Part1.Total.AmountPaid = results.Sum(s => s.AmountPaidTotal);
            model.Part1.Total.TaxWithheld = results.Sum(s => s.AmountWithheldTotal);

            // | 1 |
            model.Part2.January.AmountPaid = results.Where(w => w.PayDate.Month == 1).Sum(s => s.AmountPaidTotal);
            model.Part2.January.TaxWithheld = results.Where(w => w.PayDate.Month == 1).Sum(s => s.AmountWithheldTotal);

            // | 2 |
            model.Part2.February.AmountPaid = results.Where(w => w.PayDate.Month == 2).Sum(s => s.AmountPaidTotal);
            model.Part2.February.TaxWithheld = results.Where(w => w.PayDate.Month == 2).Sum(s => s.AmountWithheldTotal);

            // | 3 |
            model.Part2.March.AmountPaid = results.Where(w => w.PayDate.Month == 3).Sum(s => s.AmountPaidTotal);
            model.Part2.March.TaxWithheld = results.Where(w => w.PayDate.Month == 3).Sum(s => s.AmountWithheldTotal);

            // | 4 |
            model.Part2.April.AmountPaid = results.Where(w => w.PayDate.Month == 4).Sum(s => s.AmountPaidTotal);
            model.Part2.April.TaxWithheld = results.Where(w => w.PayDate.Month == 4).Sum(s => s.AmountWithheldTotal);

            // | 5 |
            model.Part2.May.AmountPaid = results.Where(w => w.PayDate.Month == 5).Sum(s => s.AmountPaidTotal);
            model.Part2.May.TaxWithheld = results.Where(w => w.PayDate.Month == 5).Sum(s => s.AmountWithheldTotal);

            // | 6 |
            model.Part2.June.AmountPaid = results.Where(w => w.PayDate.Month == 6).Sum(s => s.AmountPaidTotal);
            model.Part2.June.TaxWithheld = results.Where(w => w.PayDate.Month == 6).Sum(s => s.AmountWithheldTotal);

            // | 7 |
            model.Part2.July.AmountPaid = results.Where(w => w.PayDate.Month == 7).Sum(s => s.AmountPaidTotal);
            model.Part2.July.TaxWithheld = results.Where(w => w.PayDate.Month == 7).Sum(s => s.AmountWithheldTotal);

            // | 8 |
            model.Part2.August.AmountPaid = results.Where(w => w.PayDate.Month == 8).Sum(s => s.AmountPaidTotal);
            model.Part2.August.TaxWithheld = results.Where(w => w.PayDate.Month == 8).Sum(s => s.AmountWithheldTotal);

            // | 9 |
            model.Part2.September.AmountPaid = results.Where(w => w.PayDate.Month == 9).Sum(s => s.AmountPaidTotal);
            model.Part2.September.TaxWithheld = results.Where(w => w.PayDate.Month == 9).Sum(s => s.AmountWithheldTotal);

            // | 10 |
            model.Part2.October.AmountPaid = results.Where(w => w.PayDate.Month == 10).Sum(s => s.AmountPaidTotal);
            model.Part2.October.TaxWithheld = results.Where(w => w.PayDate.Month == 10).Sum(s => s.AmountWithheldTotal);

            // | 11 |
            model.Part2.November.AmountPaid = results.Where(w => w.PayDate.Month == 11).Sum(s => s.AmountPaidTotal);
            model.Part2.November.TaxWithheld = results.Where(w => w.PayDate.Month == 11).Sum(s => s.AmountWithheldTotal);

            // | 12 |
            model.Part2.December.AmountPaid = results.Where(w => w.PayDate.Month == 12).Sum(s => s.AmountPaidTotal);
            model.Part2.December.TaxWithheld = results.Where(w => w.PayDate.Month == 12).Sum(s => s.AmountWithheldTotal);

            // | 13 |
            model.Part2.Total.AmountPaid = results.Sum(s => s.AmountPaidTotal);
            model.Part2.Total.TaxWithheld = results.Sum(s => s.AmountWithheldTotal);

            return model;
        }

        /// <summary>
        /// Zeroes CreditFromPreviousYear on each listed Part1 row, including Dividends10,
        /// Dividends15 and Total. It then totals again through the overload that keeps
        /// Dividends106213.TaxWithheld.
        /// </summary>
        public I480_30NewModel ClearCredits(I480_30NewModel model)
        {
            // | 1 |
            model.Part1.SalariesWagesCompensations.CreditFromPreviousYear = 0M;

            // | 2 |
            model.Part1.ServicesRenderedIndependentContractors.CreditFromPreviousYear = 0M;

            // | 3 |
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear = 0M;

            // | 4 |
            model.Part1.SaleOfProperty.CreditFromPreviousYear = 0M;

            // | 5 |
            model.Part1.Dividends.CreditFromPreviousYear = 0M;
            // | 5.1 |
            model.Part1.Dividends10.CreditFromPreviousYear = 0M;
            // | 5.2 |
            model.Part1.Dividends15.CreditFromPreviousYear = 0M;

            // | 6 |
            model.Part1.Royalties.CreditFromPreviousYear = 0M;

            // | 7 |
            model.Part1.RoyaltiesGreater10Pct.CreditFromPreviousYear = 0M;

            // | 8 |
            model.Part1.Interest.CreditFromPreviousYear = 0M;

            // | 9 |
            model.Part1.Rents.CreditFromPreviousYear = 0M;

            // | 10 |
            model.Part1.PublicShows.CreditFromPreviousYear = 0M;

            // | 11 |
            model.Part1.Others.CreditFromPreviousYear = 0M;

            // | 12 |
            model.Part1.Total.CreditFromPreviousYear = 0M;

            // No sum in this class reads a credit field, so this leaves the paid and withheld
            // totals unchanged unless other fields changed first.
            model = CalculateTotals(model);

            return model;
        }

        /// <summary>
        /// The callers that hold a return already (stored or posted) keep its dividend
        /// withholding, as on an existing return.
        /// </summary>
        public I480_30NewModel CalculateTotals(I480_30NewModel model)
        {
            return CalculateTotals(model, true);
        }

        /// <summary>
        /// Part2-only counterpart of the wrapper above; it keeps Dividends106213.TaxWithheld rather
        /// than zeroing it.
        /// </summary>
        public I480_30NewModel CalculatePart2Totals(I480_30NewModel model)
        {
            return CalculatePart2Totals(model, true);
        }

        /// <summary>
        /// The Part1, Part2 and Part3 totals do not read one another; the only order that matters
        /// is inside CalculatePart2Totals, where the dividend lines read the Part2 total just
        /// written.
        /// </summary>
        public I480_30NewModel CalculateTotals(I480_30NewModel model, bool isExistingI48030)
        {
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

            // With false, the withheld dividends amount is reset to zero, as for a newly built
            // model; with true, the stored value is kept.
            model.Part2.Dividends106213.TaxWithheld = isExistingI48030 ? model.Part2.Dividends106213.TaxWithheld : decimal.Zero;
            
            // Must run after Part2.Total is set above, since both DividendsTotals values come from
            // it.
            model.Part2.DividendsTotals.AmountPaid = model.Part2.Total.AmountPaid;
            // Withheld is Part2's withheld total less Dividends106213.TaxWithheld, floored at
            // zero: 500 less 120 gives 380, while 500 less 700 gives 0, not -200.
            model.Part2.DividendsTotals.TaxWithheld = model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld < decimal.Zero ? decimal.Zero : model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld;

            return model;
        }

        public I480_30NewModel CalculatePart3Totals(I480_30NewModel model)
        {
            // Part3 totals come from its ItemizedTaxWithheld list rather than fixed rows; an empty
            // list gives 0.
            model.Part3.Total.AmountPaid = SumTotalAmountPaid(model.Part3);
            model.Part3.Total.TaxWithheld = SumTotalTaxWithheld(model.Part3);

            return model;
        }

        #region Part 1
        /// <summary>
        /// The paid total adds fifteen rows, including
        /// PaymentsForServicesRenderedOutsideOfPuertoRico and OtherPaymentsNotSubjectWithholding,
        /// while the withheld total below adds thirteen. As a result, paid can include amounts that
        /// have no withheld counterpart.
        /// </summary>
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

        /// <summary>
        /// Neither Part1 sum reads the Total row, so calling CalculateTotals repeatedly gives the
        /// same result.
        /// </summary>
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
        /// <summary>
        /// January at 1,000 and July at 500, with the other months at 0, give
        /// Part2.Total.AmountPaid 1,500; Dividends106213 and DividendsTotals are not inputs.
        /// </summary>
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
        private decimal SumTotalAmountPaid(I480_30Part3Model model)
        {
            // Two entries with TaxReportedByBrokerDealerAmountPaidSubjectWithholding of 300 and
            // 200 give a Part3 paid total of 500.
            return model.ItemizedTaxWithheld.Sum(part3 => part3.TaxReportedByBrokerDealerAmountPaidSubjectWithholding);
        }

        private decimal SumTotalTaxWithheld(I480_30Part3Model model)
        {
             return model.ItemizedTaxWithheld.Sum(p3 => p3.TaxReportedByBrokerDealerTaxWithheld);
        }
        #endregion
    }
}
