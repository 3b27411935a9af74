/*
 * Builds the yearly withholding summary model. Part 1 holds, for each income line, the amount
 * paid, tax withheld, credits, deposits, excess deposit and balance due. Part 2 holds the same
 * money split by pay month, plus the net amount to pay or to credit. GetNewI480_30 fetches
 * year-to-date rows for a company over the bus, CalculateI480_30 sums them into the paid and
 * withheld fields, and CalculateTotals derives the remaining fields in a fixed order, because each
 * step reads what the previous one wrote. Every method changes the model it receives and returns
 * that same object.
 */
using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    /// <summary>
    /// Holds no state of its own; every figure lives in the model passed between the methods, so
    /// one instance can serve any number of companies.
    /// </summary>
    public class CalculateInformative480_30
    {
        /// <summary>
        /// Produces a fresh, fully computed model for one company: it gathers the reducer rows,
        /// fills paid and withheld amounts, then runs the derived calculations, which need those
        /// amounts already in place.
        /// </summary>
        public I480_30NewModel GetNewI480_30(string companyId)
        {
            // Sends the totals-to-date saga for this company through the bus and gets back the
            // reducer rows that every later sum reads; an empty list yields zero in each summed
            // field.
            var results = Bus.Execute<List<Payment_4806CYearSumationReducer.Result>>(new I480_30CalculateTotalsToDateSaga { CompanyId = companyId });

            // Starts from a new model, so credits, deposits and the Dividends10 and Dividends15
            // lines keep whatever the model's constructor gives them until a caller fills them in.
            var model = CalculateI480_30(new I480_30NewModel(), results);
            // Must run after CalculateI480_30, since CalculateTotals rebuilds Part1.Total and
            // every adjusted, excess and balance figure from the per-line amounts written there.
            model = CalculateTotals(model);

            // The model handed back is the one created above, after both passes have changed it in
            // place.
            return model;
        }

        /// <summary>
        /// Fills only AmountPaid and TaxWithheld: for each Part 1 line, across all result rows, and
        /// for each Part 2 month, across the rows whose PayDate falls in that month. Dividends10
        /// and Dividends15 are not written here. Each Sum walks the whole list again, so the cost
        /// grows with rows times fields. A null list would throw on the first Sum; an empty one
        /// gives zeros everywhere.
        /// </summary>
        public I480_30NewModel CalculateI480_30(I480_30NewModel model, List<Payment_4806CYearSumationReducer.Result> results)
        {
            // | 1 |
            model.Part1.SalariesWagesCompensations.AmountPaid = results.Sum(s => s.AmountPaidSalariesWagesCompensations);
            model.Part1.SalariesWagesCompensations.TaxWithheld = results.Sum(s => s.AmountWithheldSalariesWagesCompensations);

            // | 2 |
            model.Part1.ServicesRenderedIndependentContractors.AmountPaid = results.Sum(s => s.AmountPaidServicesRenderedIndependentContractors);
            // Summed over every row regardless of pay date; Part 1 is a whole-period figure,
            // unlike the monthly split in Part 2 further down.
            model.Part1.ServicesRenderedIndependentContractors.TaxWithheld = results.Sum(s => s.AmountWithheldServicesRenderedIndependentContractors);

            // | 3 |
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid = results.Sum(s => s.AmountPaidCompensationPaidByIntlAsscFedSportTeam);
            // Same pattern as the lines above: one Sum for paid and one for withheld over all
            // rows.
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld = results.Sum(s => s.AmountWithheldCompensationPaidByIntlAsscFedSportTeam);

            // | 4 |
            model.Part1.SaleOfProperty.AmountPaid = results.Sum(s => s.AmountPaidSaleOfProperty);
            // Property sales follow the same paid and withheld pairing; no deposit or credit is
            // touched at this stage.
            model.Part1.SaleOfProperty.TaxWithheld = results.Sum(s => s.AmountWithheldSaleOfProperty);

            // | 5 |
            model.Part1.Dividends.AmountPaid = results.Sum(s => s.AmountPaidDividends);
            model.Part1.Dividends.TaxWithheld = results.Sum(s => s.AmountWithheldDividends);

            // | 6 |
            model.Part1.Royalties.AmountPaid = results.Sum(s => s.AmountPaidRoyalties);
            model.Part1.Royalties.TaxWithheld = results.Sum(s => s.AmountWithheldRoyalties);

            // | 7 |
            model.Part1.RoyaltiesGreater10Pct.AmountPaid = results.Sum(s => s.AmountPaidRoyaltiesGreater10Pct);
            // Each line's TaxWithheld becomes the starting point for AdjustedTotalTaxWithheld once
            // CalculateTotals subtracts credits.
            model.Part1.RoyaltiesGreater10Pct.TaxWithheld = results.Sum(s => s.AmountWithheldRoyaltiesGreater10Pct);

            // | 8 |
            model.Part1.Interest.AmountPaid = results.Sum(s => s.AmountPaidInterest);
            // Interest is summed like the other lines; no rate or cap is applied at this stage.
            model.Part1.Interest.TaxWithheld = results.Sum(s => s.AmountWithheldInterest);

            // | 9 |
            model.Part1.Rents.AmountPaid = results.Sum(s => s.AmountPaidRents);
            // Rents follow the same pattern; the row count has no effect beyond the sums.
            model.Part1.Rents.TaxWithheld = results.Sum(s => s.AmountWithheldRents);

            // | 10 |
            model.Part1.PublicShows.AmountPaid = results.Sum(s => s.AmountPaidPublicShows);
            // Public shows line, summed like the others from its own reducer pair.
            model.Part1.PublicShows.TaxWithheld = results.Sum(s => s.AmountWithheldPublicShows);

            // | 11 |
            model.Part1.Others.AmountPaid = results.Sum(s => s.AmountPaidOthers);
            // Others collects whatever the reducer put in its Others fields; this method adds no
            // remainder of its own.
            model.Part1.Others.TaxWithheld = results.Sum(s => s.AmountWithheldOthers);

            // | 12 |
            model.Part1.Total.AmountPaid = results.Sum(s => s.AmountPaidTotal);
            // Part1.Total is first taken from the reducer's own total fields, but CalculateTotals
            // replaces both values with the sum of the individual lines, including 5.1 and 5.2.
            // Through GetNewI480_30, the reducer totals are therefore never seen by callers.
            model.Part1.Total.TaxWithheld = results.Sum(s => s.AmountWithheldTotal);

            // | 1 |
            model.Part2.January.AmountPaid = results.Where(w => w.PayDate.Month == 1).Sum(s => s.AmountPaidTotal);
            // Months are matched on PayDate.Month alone, so a row from any year lands in its
            // calendar month. For example, two rows dated in March, with totals 100 and 50, give
            // March 150 and leave the other months at zero.
            model.Part2.January.TaxWithheld = results.Where(w => w.PayDate.Month == 1).Sum(s => s.AmountWithheldTotal);

            // | 2 |
            model.Part2.February.AmountPaid = results.Where(w => w.PayDate.Month == 2).Sum(s => s.AmountPaidTotal);
            // Every monthly figure uses the reducer's overall total fields, not any single income
            // line, so Part 2 splits the grand total over time.
            model.Part2.February.TaxWithheld = results.Where(w => w.PayDate.Month == 2).Sum(s => s.AmountWithheldTotal);

            // | 3 |
            model.Part2.March.AmountPaid = results.Where(w => w.PayDate.Month == 3).Sum(s => s.AmountPaidTotal);
            // Each month filters the full list again; the results are the same whether the list is
            // ordered or not.
            model.Part2.March.TaxWithheld = results.Where(w => w.PayDate.Month == 3).Sum(s => s.AmountWithheldTotal);

            // | 4 |
            model.Part2.April.AmountPaid = results.Where(w => w.PayDate.Month == 4).Sum(s => s.AmountPaidTotal);
            // Months with no matching rows get zero, because Sum over an empty filter returns
            // zero.
            model.Part2.April.TaxWithheld = results.Where(w => w.PayDate.Month == 4).Sum(s => s.AmountWithheldTotal);

            // | 5 |
            model.Part2.May.AmountPaid = results.Where(w => w.PayDate.Month == 5).Sum(s => s.AmountPaidTotal);
            // May is filled like the other months; deposits per month are not set here.
            model.Part2.May.TaxWithheld = results.Where(w => w.PayDate.Month == 5).Sum(s => s.AmountWithheldTotal);

            // | 6 |
            model.Part2.June.AmountPaid = results.Where(w => w.PayDate.Month == 6).Sum(s => s.AmountPaidTotal);
            // June filtered the same way; monthly TaxDeposited stays as the model holds it.
            model.Part2.June.TaxWithheld = results.Where(w => w.PayDate.Month == 6).Sum(s => s.AmountWithheldTotal);

            // | 7 |
            model.Part2.July.AmountPaid = results.Where(w => w.PayDate.Month == 7).Sum(s => s.AmountPaidTotal);
            // July filtered the same way.
            model.Part2.July.TaxWithheld = results.Where(w => w.PayDate.Month == 7).Sum(s => s.AmountWithheldTotal);

            // | 8 |
            model.Part2.August.AmountPaid = results.Where(w => w.PayDate.Month == 8).Sum(s => s.AmountPaidTotal);
            // August filtered the same way.
            model.Part2.August.TaxWithheld = results.Where(w => w.PayDate.Month == 8).Sum(s => s.AmountWithheldTotal);

            // | 9 |
            model.Part2.September.AmountPaid = results.Where(w => w.PayDate.Month == 9).Sum(s => s.AmountPaidTotal);
            // September filtered the same way.
            model.Part2.September.TaxWithheld = results.Where(w => w.PayDate.Month == 9).Sum(s => s.AmountWithheldTotal);

            // | 10 |
            model.Part2.October.AmountPaid = results.Where(w => w.PayDate.Month == 10).Sum(s => s.AmountPaidTotal);
            // October filtered the same way.
            model.Part2.October.TaxWithheld = results.Where(w => w.PayDate.Month == 10).Sum(s => s.AmountWithheldTotal);

            // | 11 |
            model.Part2.November.AmountPaid = results.Where(w => w.PayDate.Month == 11).Sum(s => s.AmountPaidTotal);
            // November filtered the same way.
            model.Part2.November.TaxWithheld = results.Where(w => w.PayDate.Month == 11).Sum(s => s.AmountWithheldTotal);

            // | 12 |
            model.Part2.December.AmountPaid = results.Where(w => w.PayDate.Month == 12).Sum(s => s.AmountPaidTotal);
            // December is the last bucket; since Month is always between 1 and 12, every row falls
            // in exactly one of the twelve filters.
            model.Part2.December.TaxWithheld = results.Where(w => w.PayDate.Month == 12).Sum(s => s.AmountWithheldTotal);

            // | 13 |
            model.Part2.Total.AmountPaid = results.Sum(s => s.AmountPaidTotal);
            // Row 13 is summed over all rows, which equals the sum of the twelve months;
            // CalculatePart2Totals rebuilds it from the months anyway.
            model.Part2.Total.TaxWithheld = results.Sum(s => s.AmountWithheldTotal);

            // The model is returned with only paid and withheld amounts set; callers must still
            // run CalculateTotals before reading adjusted, excess, balance or Part 2 net fields.
            return model;
        }

        /// <summary>
        /// Zeroes the previous-year credit on every Part 1 line, sublines 5.1 and 5.2 and the total
        /// included, then recomputes. Deemed-dividend credits on 5.1 and 5.2 are left as they are.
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

            // Recalculation is needed because the adjusted withholding, excess, balance due and
            // the Part 2 net amounts all read the credits just cleared; without it those fields
            // would still reflect the old credits.
            model = CalculateTotals(model);

            // Returns the same model, now consistent with zero previous-year credits.
            return model;
        }

        /// <summary>
        /// Runs the derived calculations over whatever the model currently holds, so it can be
        /// called again after a user edits credits or deposits. Line totals come first, then
        /// adjusted withholding, then excess and balance (which need the adjusted values), then
        /// Part 2 (which needs Part 1's credit totals).
        /// </summary>
        public I480_30NewModel CalculateTotals(I480_30NewModel model)
        {
            // | 12 |
            model.Part1.Total.AmountPaid = SumTotalAmountPaid(model.Part1);
            // Both line-12 totals are rebuilt from the eleven lines plus 5.1 and 5.2, overwriting
            // any totals already present.
            model.Part1.Total.TaxWithheld = SumTotalTaxWithheld(model.Part1);

            // Writes AdjustedTotalTaxWithheld per line and the three Part 1 total credit and
            // adjusted fields; the next three steps read these.
            model = CalculateTaxWithheldAfterAdjustments(model);
            // Excess deposit per line compares TaxDeposited with the adjusted withholding set just
            // before.
            model = CalculateTaxDepositedInExcess(model);
            // Balance due mirrors the excess step on the same inputs, so for each line at most one
            // of the two is non-zero.
            model = CalculateBalanceDue(model);
            // Part 2 runs last because its to-pay and to-credit amounts read Part1.Total credits
            // written by the adjustment step.
            model = CalculatePart2Totals(model);

            // Returns the recalculated model.
            return model;
        }

        /// <summary>
        /// Adjusted withholding per line is TaxWithheld minus the previous-year credit; for 5.1 and
        /// 5.2 the deemed-dividend credit is also subtracted. For example, withheld 500, credit 120
        /// and deemed credit 30 give 350. Nothing floors the result at zero.
        /// </summary>
        private I480_30NewModel CalculateTaxWithheldAfterAdjustments(I480_30NewModel model)
        {
            // The local alias only shortens the reads on the right-hand side; all writes go
            // through model.Part1.
            var part1 = model.Part1;

            // | 1 |
            model.Part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld = part1.SalariesWagesCompensations.TaxWithheld - part1.SalariesWagesCompensations.CreditFromPreviousYear;

            // | 2 |
            model.Part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld = part1.ServicesRenderedIndependentContractors.TaxWithheld - part1.ServicesRenderedIndependentContractors.CreditFromPreviousYear;

            // | 3 |
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld = part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld - part1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear;

            // | 4 |
            model.Part1.SaleOfProperty.AdjustedTotalTaxWithheld = part1.SaleOfProperty.TaxWithheld - part1.SaleOfProperty.CreditFromPreviousYear;

            // | 5 | 
            model.Part1.Dividends.AdjustedTotalTaxWithheld = part1.Dividends.TaxWithheld - part1.Dividends.CreditFromPreviousYear;
            // | 5.1 |
            model.Part1.Dividends10.AdjustedTotalTaxWithheld = part1.Dividends10.TaxWithheld - part1.Dividends10.CreditFromPreviousYear - part1.Dividends10.CreditFromDeemedDividends;
            // | 5.2 |
            model.Part1.Dividends15.AdjustedTotalTaxWithheld = part1.Dividends15.TaxWithheld - part1.Dividends15.CreditFromPreviousYear - part1.Dividends15.CreditFromDeemedDividends;

            // | 6 |
            model.Part1.Royalties.AdjustedTotalTaxWithheld = part1.Royalties.TaxWithheld - part1.Royalties.CreditFromPreviousYear;

            // | 7 |
            model.Part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld = part1.RoyaltiesGreater10Pct.TaxWithheld - part1.RoyaltiesGreater10Pct.CreditFromPreviousYear;

            // | 8 | 
            model.Part1.Interest.AdjustedTotalTaxWithheld = part1.Interest.TaxWithheld - part1.Interest.CreditFromPreviousYear;

            // | 9 |
            model.Part1.Rents.AdjustedTotalTaxWithheld = part1.Rents.TaxWithheld - part1.Rents.CreditFromPreviousYear;

            // | 10 |
            model.Part1.PublicShows.AdjustedTotalTaxWithheld = part1.PublicShows.TaxWithheld - part1.PublicShows.CreditFromPreviousYear;

            // | 11 |
            model.Part1.Others.AdjustedTotalTaxWithheld = part1.Others.TaxWithheld - part1.Others.CreditFromPreviousYear;

            // | 12 |
            model.Part1.Total.AdjustedTotalTaxWithheld = SumTotalAdjustedTotalTaxWithheld(model.Part1);
            // Only 5.1 and 5.2 carry deemed-dividend credits, so this total is their sum alone.
            model.Part1.Total.CreditFromDeemedDividends = SumTotalCreditFromDeemedDividends(model.Part1);
            // The total previous-year credit is rebuilt from the lines here, which is why
            // ClearCredits' zeroing of the total is superseded by the line values;
            // CalculatePart2Totals reads this total.
            model.Part1.Total.CreditFromPreviousYear = SumTotalCreditFromPreviousYear(model.Part1);

            // Returns the model with adjusted withholding and credit totals filled in.
            return model;
        }

        // | 12 |
        private decimal SumTotalAdjustedTotalTaxWithheld(I480_30Part1Model mp1)
        {
            return mp1.SalariesWagesCompensations.AdjustedTotalTaxWithheld +
                   mp1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld +
                   mp1.SaleOfProperty.AdjustedTotalTaxWithheld +
                   mp1.Dividends.AdjustedTotalTaxWithheld + mp1.Dividends10.AdjustedTotalTaxWithheld + mp1.Dividends15.AdjustedTotalTaxWithheld +
                   mp1.Royalties.AdjustedTotalTaxWithheld +
                   mp1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld +
                   mp1.Interest.AdjustedTotalTaxWithheld +
                   mp1.Rents.AdjustedTotalTaxWithheld +
                   mp1.PublicShows.AdjustedTotalTaxWithheld +
                   mp1.Others.AdjustedTotalTaxWithheld;
        }

        // | 12 |
        private decimal SumTotalCreditFromDeemedDividends(I480_30Part1Model mp1)
        {
            return mp1.Dividends10.CreditFromDeemedDividends + mp1.Dividends15.CreditFromDeemedDividends;
        }

        // | 12 |
        private decimal SumTotalCreditFromPreviousYear(I480_30Part1Model mp1)
        {
            // Adds the previous-year credit of every line, including all three dividend entries.
            return mp1.SalariesWagesCompensations.CreditFromPreviousYear +
                   mp1.ServicesRenderedIndependentContractors.CreditFromPreviousYear +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear +
                   mp1.SaleOfProperty.CreditFromPreviousYear +
                   mp1.Dividends.CreditFromPreviousYear + mp1.Dividends10.CreditFromPreviousYear + mp1.Dividends15.CreditFromPreviousYear +
                   mp1.Royalties.CreditFromPreviousYear +
                   mp1.RoyaltiesGreater10Pct.CreditFromPreviousYear +
                   mp1.Interest.CreditFromPreviousYear +
                   mp1.Rents.CreditFromPreviousYear +
                   mp1.PublicShows.CreditFromPreviousYear +
                   mp1.Others.CreditFromPreviousYear;
        }

        /// <summary>
        /// Excess is how far the deposit exceeds the adjusted withholding, or zero when the deposit
        /// is lower. For example, deposit 120 and adjusted 100 give 20; deposit 80 gives 0; equal
        /// values give 0.
        /// </summary>
        private I480_30NewModel CalculateTaxDepositedInExcess(I480_30NewModel model)
        {
            // The alias is read-only use, as in the adjustment step.
            var part1 = model.Part1;

            // | 1 |
            model.Part1.SalariesWagesCompensations.TaxDepositedInExcess = part1.SalariesWagesCompensations.TaxDeposited < part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld ? 0M : part1.SalariesWagesCompensations.TaxDeposited - part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld;

            // | 2 |
            model.Part1.ServicesRenderedIndependentContractors.TaxDepositedInExcess = part1.ServicesRenderedIndependentContractors.TaxDeposited < part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld ? 0M : part1.ServicesRenderedIndependentContractors.TaxDeposited - part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld;

            // | 3 |
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDepositedInExcess = part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited < part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld ? 0M : part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited - part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld;

            // | 4 |
            model.Part1.SaleOfProperty.TaxDepositedInExcess = part1.SaleOfProperty.TaxDeposited < part1.SaleOfProperty.AdjustedTotalTaxWithheld ? 0M : part1.SaleOfProperty.TaxDeposited - part1.SaleOfProperty.AdjustedTotalTaxWithheld;

            // | 5 | 
            model.Part1.Dividends.TaxDepositedInExcess = part1.Dividends.TaxDeposited < part1.Dividends.AdjustedTotalTaxWithheld ? 0M : part1.Dividends.TaxDeposited - part1.Dividends.AdjustedTotalTaxWithheld;
            // | 5.1 |
            model.Part1.Dividends10.TaxDepositedInExcess = part1.Dividends10.TaxDeposited < part1.Dividends10.AdjustedTotalTaxWithheld ? 0M : part1.Dividends10.TaxDeposited - part1.Dividends10.AdjustedTotalTaxWithheld;
            // | 5.2 |
            model.Part1.Dividends15.TaxDepositedInExcess = part1.Dividends15.TaxDeposited < part1.Dividends15.AdjustedTotalTaxWithheld ? 0M : part1.Dividends15.TaxDeposited - part1.Dividends15.AdjustedTotalTaxWithheld;

            // | 6 |
            model.Part1.Royalties.TaxDepositedInExcess = part1.Royalties.TaxDeposited < part1.Royalties.AdjustedTotalTaxWithheld ? 0M : part1.Royalties.TaxDeposited - part1.Royalties.AdjustedTotalTaxWithheld;

            // | 7 |
            model.Part1.RoyaltiesGreater10Pct.TaxDepositedInExcess = part1.RoyaltiesGreater10Pct.TaxDeposited < part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld ? 0M : part1.RoyaltiesGreater10Pct.TaxDeposited - part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld;

            // | 8 | 
            model.Part1.Interest.TaxDepositedInExcess = part1.Interest.TaxDeposited < part1.Interest.AdjustedTotalTaxWithheld ? 0M : part1.Interest.TaxDeposited - part1.Interest.AdjustedTotalTaxWithheld;

            // | 9 |
            model.Part1.Rents.TaxDepositedInExcess = part1.Rents.TaxDeposited < part1.Rents.AdjustedTotalTaxWithheld ? 0M : part1.Rents.TaxDeposited - part1.Rents.AdjustedTotalTaxWithheld;

            // | 10 |
            model.Part1.PublicShows.TaxDepositedInExcess = part1.PublicShows.TaxDeposited < part1.PublicShows.AdjustedTotalTaxWithheld ? 0M : part1.PublicShows.TaxDeposited - part1.PublicShows.AdjustedTotalTaxWithheld;

            // | 11 |
            model.Part1.Others.TaxDepositedInExcess = part1.Others.TaxDeposited < part1.Others.AdjustedTotalTaxWithheld ? 0M : part1.Others.TaxDeposited - part1.Others.AdjustedTotalTaxWithheld;

            // | 12 |
            model.Part1.Total.TaxDeposited = SumTotalTaxDeposited(model.Part1);
            // The total excess is the sum of per-line excesses, not the excess of the totals. For
            // example, one line with 20 over and another with 30 under gives 20, not −10.
            model.Part1.Total.TaxDepositedInExcess = SumTotalTaxDepositedInExcess(model.Part1);

            // Returns the model with per-line and total excess set.
            return model;

        }

        // | 12 |
        private decimal SumTotalTaxDeposited(I480_30Part1Model mp1)
        {
            // Adds TaxDeposited across all Part 1 lines, including 5.1 and 5.2.
            return mp1.SalariesWagesCompensations.TaxDeposited +
                   mp1.ServicesRenderedIndependentContractors.TaxDeposited +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited +
                   mp1.SaleOfProperty.TaxDeposited +
                   mp1.Dividends.TaxDeposited + mp1.Dividends10.TaxDeposited + mp1.Dividends15.TaxDeposited +
                   mp1.Royalties.TaxDeposited +
                   mp1.RoyaltiesGreater10Pct.TaxDeposited +
                   mp1.Interest.TaxDeposited +
                   mp1.Rents.TaxDeposited +
                   mp1.PublicShows.TaxDeposited +
                   mp1.Others.TaxDeposited;
        }

        // | 12 |
        private decimal SumTotalTaxDepositedInExcess(I480_30Part1Model mp1)
        {
            // Adds the already floored per-line excesses, so the total is never below zero when
            // each line is floored.
            return mp1.SalariesWagesCompensations.TaxDepositedInExcess +
                   mp1.ServicesRenderedIndependentContractors.TaxDepositedInExcess +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.TaxDepositedInExcess +
                   mp1.SaleOfProperty.TaxDepositedInExcess +
                   mp1.Dividends.TaxDepositedInExcess + mp1.Dividends10.TaxDepositedInExcess + mp1.Dividends15.TaxDepositedInExcess +
                   mp1.Royalties.TaxDepositedInExcess +
                   mp1.RoyaltiesGreater10Pct.TaxDepositedInExcess +
                   mp1.Interest.TaxDepositedInExcess +
                   mp1.Rents.TaxDepositedInExcess +
                   mp1.PublicShows.TaxDepositedInExcess +
                   mp1.Others.TaxDepositedInExcess;
        }


        /// <summary>
        /// Balance due is the adjusted withholding minus the deposit, or zero when the deposit is
        /// higher. For example, adjusted 100 and deposit 80 give 20; deposit 120 gives 0; equal
        /// values give 0.
        /// </summary>
        private I480_30NewModel CalculateBalanceDue(I480_30NewModel model)
        {
            // Same read alias as the previous steps.
            var part1 = model.Part1;

            // | 1 |
            model.Part1.SalariesWagesCompensations.BalanceDue = part1.SalariesWagesCompensations.TaxDeposited > part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld ? 0M : part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld - part1.SalariesWagesCompensations.TaxDeposited;

            // | 2 |
            model.Part1.ServicesRenderedIndependentContractors.BalanceDue = part1.ServicesRenderedIndependentContractors.TaxDeposited > part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld ? 0M : part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld - part1.ServicesRenderedIndependentContractors.TaxDeposited;

            // | 3 |
            model.Part1.CompensationPaidByIntlAsscFedSportTeam.BalanceDue = part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited > part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld ? 0M : part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld - part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited;

            // | 4 |
            model.Part1.SaleOfProperty.BalanceDue = part1.SaleOfProperty.TaxDeposited > part1.SaleOfProperty.AdjustedTotalTaxWithheld ? 0M : part1.SaleOfProperty.AdjustedTotalTaxWithheld - part1.SaleOfProperty.TaxDeposited;

            // | 5 | 
            model.Part1.Dividends.BalanceDue = part1.Dividends.TaxDeposited > part1.Dividends.AdjustedTotalTaxWithheld ? 0M : part1.Dividends.AdjustedTotalTaxWithheld - part1.Dividends.TaxDeposited;
            // | 5.1 |
            model.Part1.Dividends10.BalanceDue = part1.Dividends10.TaxDeposited > part1.Dividends10.AdjustedTotalTaxWithheld ? 0M : part1.Dividends10.AdjustedTotalTaxWithheld - part1.Dividends10.TaxDeposited;
            // | 5.2 |
            model.Part1.Dividends15.BalanceDue = part1.Dividends15.TaxDeposited > part1.Dividends15.AdjustedTotalTaxWithheld ? 0M : part1.Dividends15.AdjustedTotalTaxWithheld - part1.Dividends15.TaxDeposited;

            // | 6 |
            model.Part1.Royalties.BalanceDue = part1.Royalties.TaxDeposited > part1.Royalties.AdjustedTotalTaxWithheld ? 0M : part1.Royalties.AdjustedTotalTaxWithheld - part1.Royalties.TaxDeposited;

            // | 7 |
            model.Part1.RoyaltiesGreater10Pct.BalanceDue = part1.RoyaltiesGreater10Pct.TaxDeposited > part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld ? 0M : part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld - part1.RoyaltiesGreater10Pct.TaxDeposited;

            // | 8 |
            model.Part1.Interest.BalanceDue = part1.Interest.TaxDeposited > part1.Interest.AdjustedTotalTaxWithheld ? 0M : part1.Interest.AdjustedTotalTaxWithheld - part1.Interest.TaxDeposited;

            // | 9 |
            model.Part1.Rents.BalanceDue = part1.Rents.TaxDeposited > part1.Rents.AdjustedTotalTaxWithheld ? 0M : part1.Rents.AdjustedTotalTaxWithheld - part1.Rents.TaxDeposited;

            // | 10 |
            model.Part1.PublicShows.BalanceDue = part1.PublicShows.TaxDeposited > part1.PublicShows.AdjustedTotalTaxWithheld ? 0M : part1.PublicShows.AdjustedTotalTaxWithheld - part1.PublicShows.TaxDeposited;

            // | 11 |
            model.Part1.Others.BalanceDue = part1.Others.TaxDeposited > part1.Others.AdjustedTotalTaxWithheld ? 0M : part1.Others.AdjustedTotalTaxWithheld - part1.Others.TaxDeposited;

            // | 12 |
            model.Part1.Total.TaxDeposited = SumTotalTaxDeposited(model.Part1);
            // Total deposit is recomputed with the same helper used in the excess step, giving the
            // same value when no deposit changed in between.
            model.Part1.Total.BalanceDue = SumTotalBalanceDue(model.Part1);

            // Returns the model with per-line and total balance due set.
            return model;
        }

        // | 12 |
        private decimal SumTotalBalanceDue(I480_30Part1Model mp1)
        {
            // The total balance is the sum of per-line floored balances, so a surplus on one line
            // does not offset a shortfall on another.
            return mp1.SalariesWagesCompensations.BalanceDue +
                   mp1.ServicesRenderedIndependentContractors.BalanceDue +
                   mp1.CompensationPaidByIntlAsscFedSportTeam.BalanceDue +
                   mp1.SaleOfProperty.BalanceDue +
                   mp1.Dividends.BalanceDue + mp1.Dividends10.BalanceDue + mp1.Dividends15.BalanceDue +
                   mp1.Royalties.BalanceDue +
                   mp1.RoyaltiesGreater10Pct.BalanceDue +
                   mp1.Interest.BalanceDue +
                   mp1.Rents.BalanceDue +
                   mp1.PublicShows.BalanceDue +
                   mp1.Others.BalanceDue;
        }


        /// <summary>
        ///   Yearly items of Part 2 of 480.30
        /// </summary>
        public I480_30NewModel CalculatePart2Totals(I480_30NewModel model)
        {
            // Alias for Part 2 reads; the monthly Difference and total assignments below go
            // through model.Part2.
            var part2 = model.Part2;

            //Difference per month
            model.Part2.January.Difference = part2.January.TaxWithheld - part2.January.TaxDeposited;
            // Difference is withheld minus deposited for the month and keeps its sign. For
            // example, withheld 300 and deposited 350 give −50.
            model.Part2.February.Difference = part2.February.TaxWithheld - part2.February.TaxDeposited;
            // Same signed difference, month by month.
            model.Part2.March.Difference = part2.March.TaxWithheld - part2.March.TaxDeposited;
            // Same signed difference for April.
            model.Part2.April.Difference = part2.April.TaxWithheld - part2.April.TaxDeposited;
            // Same signed difference for May.
            model.Part2.May.Difference = part2.May.TaxWithheld - part2.May.TaxDeposited;
            // Same signed difference for June.
            model.Part2.June.Difference = part2.June.TaxWithheld - part2.June.TaxDeposited;
            // Same signed difference for July.
            model.Part2.July.Difference = part2.July.TaxWithheld - part2.July.TaxDeposited;
            // Same signed difference for August.
            model.Part2.August.Difference = part2.August.TaxWithheld - part2.August.TaxDeposited;
            // Same signed difference for September.
            model.Part2.September.Difference = part2.September.TaxWithheld - part2.September.TaxDeposited;
            // Same signed difference for October.
            model.Part2.October.Difference = part2.October.TaxWithheld - part2.October.TaxDeposited;
            // Same signed difference for November.
            model.Part2.November.Difference = part2.November.TaxWithheld - part2.November.TaxDeposited;
            // December completes the twelve differences that SumTotalDiference adds.
            model.Part2.December.Difference = part2.December.TaxWithheld - part2.December.TaxDeposited;

            // 13 row
            model.Part2.Total.AmountPaid = SumTotalAmountPaid(model.Part2);
            // Row 13 paid and withheld are rebuilt from the months, replacing the values set in
            // CalculateI480_30.
            model.Part2.Total.TaxWithheld = SumTotalTaxWithheld(model.Part2);
            // Signed monthly differences are added, so months over and under deposited offset each
            // other, unlike the floored Part 1 totals.
            model.Part2.Total.Difference = SumTotalDiference(model.Part2);
            // The year's monthly deposits, together with Part 1's previous-year and
            // deemed-dividend credit totals, form the amount set against withholding in the to-pay
            // and to-credit rules below.
            model.Part2.Total.TaxDeposited = SumTotalTaxDeposited(model.Part2);

            //Calculate ToBePaid/ToBeCredited

            model.Part2.Total.ToBePaid = (part2.Total.TaxWithheld - ( part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends)) < 0M ? 0M : part2.Total.TaxWithheld - (part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends);
            // ToBePaid and ToBeCredited split the net amount, withholding minus deposits and both
            // credit totals. For example, withheld 1000 with deposits 700 and credits 150 gives
            // 150 to pay and 0 to credit. With deposits 900, the net is −50, so 0 is paid and 50
            // credited; a net of exactly zero sets both to zero.
            model.Part2.Total.ToBeCredited = (part2.Total.TaxWithheld - (part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends)) < 0M ? part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends - part2.Total.TaxWithheld : 0M;

            // Copies Part 1's previous-year credit total into row 13 so Part 2 shows the same
            // credit used above.
            model.Part2.Total.CreditFromPreviousYear = model.Part1.Total.CreditFromPreviousYear;

            // Returns the model with every Part 2 derived field set.
            return model;
        }

        // | 12 |
        private decimal SumTotalAmountPaid(I480_30Part1Model mp1)
        {
            return mp1.SalariesWagesCompensations.AmountPaid +
            mp1.ServicesRenderedIndependentContractors.AmountPaid +
            mp1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid +
            mp1.SaleOfProperty.AmountPaid +
            mp1.Dividends.AmountPaid + mp1.Dividends10.AmountPaid + mp1.Dividends15.AmountPaid +
            mp1.Royalties.AmountPaid +
            mp1.RoyaltiesGreater10Pct.AmountPaid +
            mp1.Interest.AmountPaid +
            mp1.Rents.AmountPaid +
            mp1.PublicShows.AmountPaid +
            mp1.Others.AmountPaid;
        }

        // | 12 |
        private decimal SumTotalTaxWithheld(I480_30Part1Model mp1)
        {
            // Part 1 withholding total over the same set of lines as the paid total.
            return mp1.SalariesWagesCompensations.TaxWithheld +
            mp1.ServicesRenderedIndependentContractors.TaxWithheld +
            mp1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld +
            mp1.SaleOfProperty.TaxWithheld +
            mp1.Dividends.TaxWithheld + mp1.Dividends10.TaxWithheld + mp1.Dividends15.TaxWithheld +
            mp1.Royalties.TaxWithheld +
            mp1.RoyaltiesGreater10Pct.TaxWithheld +
            mp1.Interest.TaxWithheld +
            mp1.Rents.TaxWithheld +
            mp1.PublicShows.TaxWithheld +
            mp1.Others.TaxWithheld;
        }

        // | 13 |
        private decimal SumTotalAmountPaid(I480_30Part2Model mp2)
        {
            // Overload for Part 2: adds the twelve monthly paid amounts.
            return mp2.January.AmountPaid +
            mp2.February.AmountPaid +
            mp2.March.AmountPaid +
            mp2.April.AmountPaid +
            mp2.May.AmountPaid +
            mp2.June.AmountPaid +
            mp2.July.AmountPaid+
            mp2.August.AmountPaid +
            mp2.September.AmountPaid +
            mp2.October.AmountPaid +
            mp2.November.AmountPaid +
            mp2.December.AmountPaid;
        }

        // | 13 |
        private decimal SumTotalTaxWithheld(I480_30Part2Model mp2)
        {
            // Adds the twelve monthly withholding amounts.
            return mp2.January.TaxWithheld +
            mp2.February.TaxWithheld +
            mp2.March.TaxWithheld +
            mp2.April.TaxWithheld +
            mp2.May.TaxWithheld +
            mp2.June.TaxWithheld +
            mp2.July.TaxWithheld +
            mp2.August.TaxWithheld +
            mp2.September.TaxWithheld +
            mp2.October.TaxWithheld +
            mp2.November.TaxWithheld +
            mp2.December.TaxWithheld;
        }

        // | 13 |
        private decimal SumTotalDiference(I480_30Part2Model mp2)
        {
            // Adds the signed monthly differences, so the result equals total withheld minus total
            // deposited.
            return mp2.January.Difference +
            mp2.February.Difference +
            mp2.March.Difference +
            mp2.April.Difference +
            mp2.May.Difference +
            mp2.June.Difference +
            mp2.July.Difference +
            mp2.August.Difference +
            mp2.September.Difference +
            mp2.October.Difference +
            mp2.November.Difference +
            mp2.December.Difference;
        }

        // | 13 |
        private decimal SumTotalTaxDeposited(I480_30Part2Model mp2)
        {
            // Adds the twelve monthly deposits, which feed the to-pay and to-credit split.
            return mp2.January.TaxDeposited +
            mp2.February.TaxDeposited +
            mp2.March.TaxDeposited +
            mp2.April.TaxDeposited +
            mp2.May.TaxDeposited +
            mp2.June.TaxDeposited +
            mp2.July.TaxDeposited +
            mp2.August.TaxDeposited +
            mp2.September.TaxDeposited +
            mp2.October.TaxDeposited +
            mp2.November.TaxDeposited +
            mp2.December.TaxDeposited;
        }
    }
}
