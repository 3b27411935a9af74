/*
 * Builds the yearly withholding-return figures for one company. It fetches per-payment summation
 * results through the command bus, sums them into Part 1 by payment category and into Part 2 by
 * calendar month, then derives every total, adjusted withholding, excess, balance and Part 2
 * settlement amount from those lines. GetNewI4806B1 runs the whole path: fetch, CalculateI4806B1,
 * then CalculateTotals. CalculateTotals and ClearCredits can also be rerun on a model edited
 * elsewhere, because they read inputs such as TaxDeposited and the credit fields, which no code
 * here assigns. Each method changes the model it is given and returns that same instance, and the
 * totals steps must run in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.CQRS.Sagas;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    /// <summary>
    /// Holds no state of its own, so one instance can serve any number of models; all data lives in
    /// the I480_6B1NewModel passed through the methods.
    /// </summary>
    public class CalculateInformative4806B1
    {
        /// <summary>
        /// Runs the full calculation for a company from scratch: query, line sums, then derived
        /// totals. The result starts from a fresh model, so any deposits or credits typed in
        /// earlier are not carried over here.
        /// </summary>
        public I480_6B1NewModel GetNewI4806B1(string companyId)
        {
            // The saga only carries the company id; which payments and which year the returned
            // rows cover is decided by the saga and reducer, not by this class. Each row carries
            // per-category paid and withheld sums plus a PayDate used for the monthly split.
            var results = simplyCQRS.Bus.Execute<List<Payment_4806ABYearSumationReducer.Result>>(new I4806B1CalculateTotalsToDateSaga() { CompanyId = companyId });
            // The new model adds only its own starting values for the fields this class reads but
            // never sets, such as TaxDeposited, CreditFromPreviousYear and
            // CreditFromDeemedDividends.
            var model = CalculateI4806B1(new I480_6B1NewModel(), results);
            // Must follow CalculateI4806B1, because every derived figure is computed from the
            // AmountPaid and TaxWithheld values that call has just filled in.
            model = CalculateTotals(model);
            return model;
        }

        /// <summary>
        /// Copies raw sums from the result rows into the model and computes nothing derived;
        /// callers need CalculateTotals afterwards. With an empty list every assigned field becomes
        /// zero, and LINQ Sum throws ArgumentNullException if the list is null. Each field is
        /// summed in its own pass over the list, so the cost grows with the row count times the
        /// number of fields.
        /// </summary>
        public I480_6B1NewModel CalculateI4806B1(I480_6B1NewModel model, List<Payment_4806ABYearSumationReducer.Result> results)
        {
            #region Part 1

            // Services Rendered by Individuals
            model.Part1.ServicesRenderedByIndividuals.Expenses = results.Sum(s => s.TotalIndividualExpenses);
            // Only the two service categories take an Expenses figure; the other categories set
            // AmountPaid and TaxWithheld only.
            model.Part1.ServicesRenderedByIndividuals.AmountPaid = results.Sum(s => s.PaidPaymentsIndividual);
            model.Part1.ServicesRenderedByIndividuals.TaxWithheld = results.Sum(s => s.WithheldPaymentsIndividual);

            // Services Rendered by Corporations & Partnership
            model.Part1.ServicesRenderedByCorporationsAndPartnership.Expenses = results.Sum(s => s.TotalCorporationExpenses);
            model.Part1.ServicesRenderedByCorporationsAndPartnership.AmountPaid = results.Sum(s => s.PaidPaymentsCorporation);
            model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld = results.Sum(s => s.WithheldPaymentsCorporation);

            // Judicial or Extrajudicial indemnification
            model.Part1.JudicialOrExtrajudicialIndemnification.AmountPaid = results.Sum(s => s.PaidPaymentsJudicial);
            model.Part1.JudicialOrExtrajudicialIndemnification.TaxWithheld = results.Sum(s => s.WithheldPaymentsJudicial);

            // Dividends 10% preferential rate special act
            model.Part1.DividendsPreferentialRateSpecialAct.AmountPaid = results.Sum(s => s.PaidDividendsWithhold10);
            model.Part1.DividendsPreferentialRateSpecialAct.TaxWithheld = results.Sum(s => s.WithheldDividendsWithhold10);

            // Dividends 15% withholding
            model.Part1.DividendsWithhold15.AmountPaid = results.Sum(s => s.PaidDividendsWithhold15);
            model.Part1.DividendsWithhold15.TaxWithheld = results.Sum(s => s.WithheldDividendsWithhold15);

            // Compensation paid under the Sports special act
            model.Part1.CompensationPaidSport.AmountPaid = results.Sum(s => s.PaidCompensationPaidSport);
            model.Part1.CompensationPaidSport.TaxWithheld = results.Sum(s => s.WithheldCompensationPaidSport);

            // Interest under Section 1023.04
            model.Part1.InterestUnderSection1023_04.AmountPaid = results.Sum(s => s.PaidInterestSection04);
            model.Part1.InterestUnderSection1023_04.TaxWithheld = results.Sum(s => s.WithheldInterestSection04);

            // Interest under Section 1023.05-b
            model.Part1.InterestUnderSection1023_05b.AmountPaid = results.Sum(s => s.PaidInterestSection05B);
            model.Part1.InterestUnderSection1023_05b.TaxWithheld = results.Sum(s => s.WithheldInterestSection05B);

            // Dividends from Industrial Development Income
            model.Part1.DividendsFromIndustrialDevelopmentIncome.AmountPaid = results.Sum(s => s.PaidDividendsIndustrial);
            model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld = results.Sum(s => s.WithheldDividendsIndustrial);

            // Dividends Act 14 2017
            model.Part1.DividendsAct142017.AmountPaid = results.Sum(s => s.PaidDividendsAct142017);
            model.Part1.DividendsAct142017.TaxWithheld = results.Sum(s => s.WithheldDividendsAct142017);

            // Other payments
            model.Part1.OtherPayments.AmountPaid = results.Sum(s => s.PaidOtherPayments);
            model.Part1.OtherPayments.TaxWithheld = results.Sum(s => s.WithheldOtherPayments);

            // Total
            model.Part1.Total.AmountPaid = results.Sum(s => s.PaidTotal);
            model.Part1.Total.TaxWithheld = results.Sum(s => s.WithheldTotal);

            #endregion

            #region Part 2

            // January
            model.Part2.January.AmountPaid = results.Where(w => w.PayDate.Month == 1).Sum(s => s.PaidTotal);
            model.Part2.January.TaxWithheld = results.Where(w => w.PayDate.Month == 1).Sum(s => s.WithheldTotal);

            // February
            model.Part2.February.AmountPaid = results.Where(w => w.PayDate.Month == 2).Sum(s => s.PaidTotal);
            model.Part2.February.TaxWithheld = results.Where(w => w.PayDate.Month == 2).Sum(s => s.WithheldTotal);

            // March
            model.Part2.March.AmountPaid = results.Where(w => w.PayDate.Month == 3).Sum(s => s.PaidTotal);
            model.Part2.March.TaxWithheld = results.Where(w => w.PayDate.Month == 3).Sum(s => s.WithheldTotal);

            // April
            model.Part2.April.AmountPaid = results.Where(w => w.PayDate.Month == 4).Sum(s => s.PaidTotal);
            model.Part2.April.TaxWithheld = results.Where(w => w.PayDate.Month == 4).Sum(s => s.WithheldTotal);

            // May
            model.Part2.May.AmountPaid = results.Where(w => w.PayDate.Month == 5).Sum(s => s.PaidTotal);
            model.Part2.May.TaxWithheld = results.Where(w => w.PayDate.Month == 5).Sum(s => s.WithheldTotal);

            // June
            model.Part2.June.AmountPaid = results.Where(w => w.PayDate.Month == 6).Sum(s => s.PaidTotal);
            model.Part2.June.TaxWithheld = results.Where(w => w.PayDate.Month == 6).Sum(s => s.WithheldTotal);

            // July
            model.Part2.July.AmountPaid = results.Where(w => w.PayDate.Month == 7).Sum(s => s.PaidTotal);
            model.Part2.July.TaxWithheld = results.Where(w => w.PayDate.Month == 7).Sum(s => s.WithheldTotal);

            // August
            model.Part2.August.AmountPaid = results.Where(w => w.PayDate.Month == 8).Sum(s => s.PaidTotal);
            model.Part2.August.TaxWithheld = results.Where(w => w.PayDate.Month == 8).Sum(s => s.WithheldTotal);

            // September
            model.Part2.September.AmountPaid = results.Where(w => w.PayDate.Month == 9).Sum(s => s.PaidTotal);
            model.Part2.September.TaxWithheld = results.Where(w => w.PayDate.Month == 9).Sum(s => s.WithheldTotal);

            // October
            model.Part2.October.AmountPaid = results.Where(w => w.PayDate.Month == 10).Sum(s => s.PaidTotal);
            model.Part2.October.TaxWithheld = results.Where(w => w.PayDate.Month == 10).Sum(s => s.WithheldTotal);

            // November
            model.Part2.November.AmountPaid = results.Where(w => w.PayDate.Month == 11).Sum(s => s.PaidTotal);
            model.Part2.November.TaxWithheld = results.Where(w => w.PayDate.Month == 11).Sum(s => s.WithheldTotal);

            // December
            model.Part2.December.AmountPaid = results.Where(w => w.PayDate.Month == 12).Sum(s => s.PaidTotal);
            model.Part2.December.TaxWithheld = results.Where(w => w.PayDate.Month == 12).Sum(s => s.WithheldTotal);

            // Totals Part 2
            model.Part2.Total.AmountPaid = results.Sum(s => s.PaidTotal);
            model.Part2.Total.TaxWithheld = results.Sum(s => s.WithheldTotal);

            #endregion

            return model;
        }

        /// <summary>
        /// This method clears all the credit from previous year fields
        /// and recalculates totals
        /// </summary>
        public I480_6B1NewModel ClearCredits(I480_6B1NewModel model)
        {
            #region Part 1

            // Only CreditFromPreviousYear is cleared. CreditFromDeemedDividends on
            // DividendsWithhold15 is left as it is, so it still lowers that line's adjusted
            // withholding and the Part 2 settlement after this call.
            model.Part1.ServicesRenderedByIndividuals.CreditFromPreviousYear = decimal.Zero;
            model.Part1.ServicesRenderedByCorporationsAndPartnership.CreditFromPreviousYear = decimal.Zero;
            model.Part1.JudicialOrExtrajudicialIndemnification.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsPreferentialRateSpecialAct.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsWithhold15.CreditFromPreviousYear = decimal.Zero;
            model.Part1.CompensationPaidSport.CreditFromPreviousYear = decimal.Zero;
            model.Part1.InterestUnderSection1023_04.CreditFromPreviousYear = decimal.Zero;
            model.Part1.InterestUnderSection1023_05b.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsFromIndustrialDevelopmentIncome.CreditFromPreviousYear = decimal.Zero;
            model.Part1.DividendsAct142017.CreditFromPreviousYear = decimal.Zero;
            model.Part1.OtherPayments.CreditFromPreviousYear = decimal.Zero;
            // Zeroing the total here is not what keeps it at zero; CalculateTotals recomputes
            // Total.CreditFromPreviousYear as the sum of the eleven lines, which is zero after the
            // assignments above.
            model.Part1.Total.CreditFromPreviousYear = decimal.Zero;

            // Recalculates so the adjusted withholding, excess, balance due and Part 2 amounts
            // reflect the removed credits instead of the old ones.
            model = CalculateTotals(model);

            #endregion

            return model;
        }

        /// <summary>
        /// Recomputes every derived figure from the model's current line values, so it can be
        /// called again after a user edits deposits or credits. It leaves the category AmountPaid
        /// and TaxWithheld lines and every TaxDeposited input unchanged.
        /// </summary>
        public I480_6B1NewModel CalculateTotals(I480_6B1NewModel model)
        {
            #region Part 1 Totals

            // Part 1 totals are rebuilt from the eleven category lines, replacing whatever
            // CalculateI4806B1 copied from the row totals.
            model.Part1.Total.AmountPaid = SumTotalAmountPaid(model.Part1);
            model.Part1.Total.TaxWithheld = SumTotalTaxWithheld(model.Part1);
            // Must run first among the derived steps: excess, balance due and the Part 2
            // settlement all read AdjustedTotalTaxWithheld or the total credit fields it sets.
            model = CalculateTaxWithheldAfterAdjustments(model);
            // Uses the adjusted figures just set; calling it before the previous step would
            // compare deposits with stale or default adjusted amounts.
            model = CalculateTaxDepositedInExcess(model);
            model = CalculateBalanceDue(model);
            // Part 2 reads Part1.Total.CreditFromPreviousYear and CreditFromDeemedDividends, so it
            // has to come after the Part 1 steps above.
            model = CalculatePart2Totals(model);

            #endregion

            return model;
        }

        /// <summary>
        /// Adds the eleven category lines and leaves out Part1.Total, so the total is never added
        /// into itself. A new category field has to be added here and in every other Part 1 sum to
        /// keep the totals consistent.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.AmountPaid
                    + mp1.ServicesRenderedByCorporationsAndPartnership.AmountPaid
                    + mp1.JudicialOrExtrajudicialIndemnification.AmountPaid
                    + mp1.DividendsPreferentialRateSpecialAct.AmountPaid
                    + mp1.DividendsWithhold15.AmountPaid
                    + mp1.CompensationPaidSport.AmountPaid
                    + mp1.InterestUnderSection1023_04.AmountPaid
                    + mp1.InterestUnderSection1023_05b.AmountPaid
                    + mp1.DividendsFromIndustrialDevelopmentIncome.AmountPaid
                    + mp1.DividendsAct142017.AmountPaid
                    + mp1.OtherPayments.AmountPaid;
        }

        /// <summary>
        /// Same eleven lines as SumTotalAmountPaid, summing TaxWithheld. These sums are plain
        /// decimal additions and do not round.
        /// </summary>
        private decimal SumTotalTaxWithheld(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.TaxWithheld
                    + mp1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld
                    + mp1.JudicialOrExtrajudicialIndemnification.TaxWithheld
                    + mp1.DividendsPreferentialRateSpecialAct.TaxWithheld
                    + mp1.DividendsWithhold15.TaxWithheld
                    + mp1.CompensationPaidSport.TaxWithheld
                    + mp1.InterestUnderSection1023_04.TaxWithheld
                    + mp1.InterestUnderSection1023_05b.TaxWithheld
                    + mp1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld
                    + mp1.DividendsAct142017.TaxWithheld
                    + mp1.OtherPayments.TaxWithheld;
        }

        /// <summary>
        /// Subtracts credits from each line's withholding to get what is still owed for that line.
        /// The result is not clamped, so a credit larger than the withholding gives a negative
        /// adjusted amount, for example 40 withheld less a 60 credit gives -20.
        /// </summary>
        private I480_6B1NewModel CalculateTaxWithheldAfterAdjustments(I480_6B1NewModel model)
        {
            // part1 is the same object as model.Part1, so reads and writes below act on one
            // instance.
            var part1 = model.Part1;

            // Example: 150 withheld and a 50 credit from the previous year give 100 adjusted.
            model.Part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld = part1.ServicesRenderedByIndividuals.TaxWithheld - part1.ServicesRenderedByIndividuals.CreditFromPreviousYear;
            model.Part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld = part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld - part1.ServicesRenderedByCorporationsAndPartnership.CreditFromPreviousYear;
            model.Part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld = part1.JudicialOrExtrajudicialIndemnification.TaxWithheld - part1.JudicialOrExtrajudicialIndemnification.CreditFromPreviousYear;
            model.Part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld = part1.DividendsPreferentialRateSpecialAct.TaxWithheld - part1.DividendsPreferentialRateSpecialAct.CreditFromPreviousYear;
            // Only the 15% dividend line also subtracts a credit from deemed dividends. For
            // example, 300 withheld less 40 deemed and 60 previous-year credit gives 200.
            model.Part1.DividendsWithhold15.AdjustedTotalTaxWithheld = part1.DividendsWithhold15.TaxWithheld - (part1.DividendsWithhold15.CreditFromDeemedDividends + part1.DividendsWithhold15.CreditFromPreviousYear);
            model.Part1.CompensationPaidSport.AdjustedTotalTaxWithheld = part1.CompensationPaidSport.TaxWithheld - part1.CompensationPaidSport.CreditFromPreviousYear;
            model.Part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld = part1.InterestUnderSection1023_04.TaxWithheld - part1.InterestUnderSection1023_04.CreditFromPreviousYear;
            model.Part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld = part1.InterestUnderSection1023_05b.TaxWithheld - part1.InterestUnderSection1023_05b.CreditFromPreviousYear;
            model.Part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld = part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld - part1.DividendsFromIndustrialDevelopmentIncome.CreditFromPreviousYear;
            model.Part1.DividendsAct142017.AdjustedTotalTaxWithheld = part1.DividendsAct142017.TaxWithheld - part1.DividendsAct142017.CreditFromPreviousYear;
            model.Part1.OtherPayments.AdjustedTotalTaxWithheld = part1.OtherPayments.TaxWithheld - part1.OtherPayments.CreditFromPreviousYear;

            // Summed after every line is set, so the total equals the adjusted lines added up,
            // negative ones included.
            model.Part1.Total.AdjustedTotalTaxWithheld = SumTotalAdjustedTotalTaxWithheld(model.Part1);
            // Total.CreditFromPreviousYear is derived from the lines on every run, so setting it
            // directly gets overwritten here.
            model.Part1.Total.CreditFromPreviousYear = SumTotalCreditFromPreviousYear(model.Part1);
            // Copied from the one line that carries this credit, so the total and that line stay
            // equal.
            model.Part1.Total.CreditFromDeemedDividends = model.Part1.DividendsWithhold15.CreditFromDeemedDividends;
            return model;
        }

        /// <summary>
        /// Adds the eleven adjusted lines, which may include negatives, so the total can be lower
        /// than the sum of the positive lines alone.
        /// </summary>
        private decimal SumTotalAdjustedTotalTaxWithheld(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld
                    + mp1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld
                    + mp1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld
                    + mp1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld
                    + mp1.DividendsWithhold15.AdjustedTotalTaxWithheld
                    + mp1.CompensationPaidSport.AdjustedTotalTaxWithheld
                    + mp1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld
                    + mp1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld
                    + mp1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld
                    + mp1.DividendsAct142017.AdjustedTotalTaxWithheld
                    + mp1.OtherPayments.AdjustedTotalTaxWithheld;
        }

        /// <summary>
        /// Adds the eleven lines' previous-year credits; Part 2 reads this total to work out what
        /// is to be paid or credited.
        /// </summary>
        private decimal SumTotalCreditFromPreviousYear(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.CreditFromPreviousYear
                    + mp1.ServicesRenderedByCorporationsAndPartnership.CreditFromPreviousYear
                    + mp1.JudicialOrExtrajudicialIndemnification.CreditFromPreviousYear
                    + mp1.DividendsPreferentialRateSpecialAct.CreditFromPreviousYear
                    + mp1.DividendsWithhold15.CreditFromPreviousYear
                    + mp1.CompensationPaidSport.CreditFromPreviousYear
                    + mp1.InterestUnderSection1023_04.CreditFromPreviousYear
                    + mp1.InterestUnderSection1023_05b.CreditFromPreviousYear
                    + mp1.DividendsFromIndustrialDevelopmentIncome.CreditFromPreviousYear
                    + mp1.DividendsAct142017.CreditFromPreviousYear
                    + mp1.OtherPayments.CreditFromPreviousYear;
        }

        /// <summary>
        /// Per line, records how far deposits exceed the adjusted withholding and floors the result
        /// at zero. If the two are equal the result is zero either way.
        /// </summary>
        private I480_6B1NewModel CalculateTaxDepositedInExcess(I480_6B1NewModel model)
        {
            var part1 = model.Part1;

            // Example: deposited 120 against an adjusted 100 gives 20 in excess. Deposited 80
            // gives zero, and that shortfall shows up instead as BalanceDue. A negative adjusted
            // amount such as -10 with no deposit gives an excess of 10.
            model.Part1.ServicesRenderedByIndividuals.TaxDepositedInExcess = part1.ServicesRenderedByIndividuals.TaxDeposited < part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld ? decimal.Zero : part1.ServicesRenderedByIndividuals.TaxDeposited - part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld;
            model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDepositedInExcess = part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited < part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld ? decimal.Zero : part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited - part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld;
            model.Part1.JudicialOrExtrajudicialIndemnification.TaxDepositedInExcess = part1.JudicialOrExtrajudicialIndemnification.TaxDeposited < part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld ? decimal.Zero : part1.JudicialOrExtrajudicialIndemnification.TaxDeposited - part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld;
            model.Part1.DividendsPreferentialRateSpecialAct.TaxDepositedInExcess = part1.DividendsPreferentialRateSpecialAct.TaxDeposited < part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsPreferentialRateSpecialAct.TaxDeposited - part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld;
            model.Part1.DividendsWithhold15.TaxDepositedInExcess = part1.DividendsWithhold15.TaxDeposited < part1.DividendsWithhold15.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsWithhold15.TaxDeposited - part1.DividendsWithhold15.AdjustedTotalTaxWithheld;
            model.Part1.CompensationPaidSport.TaxDepositedInExcess = part1.CompensationPaidSport.TaxDeposited < part1.CompensationPaidSport.AdjustedTotalTaxWithheld ? decimal.Zero : part1.CompensationPaidSport.TaxDeposited - part1.CompensationPaidSport.AdjustedTotalTaxWithheld;
            model.Part1.InterestUnderSection1023_04.TaxDepositedInExcess = part1.InterestUnderSection1023_04.TaxDeposited < part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld ? decimal.Zero : part1.InterestUnderSection1023_04.TaxDeposited - part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld;
            model.Part1.InterestUnderSection1023_05b.TaxDepositedInExcess = part1.InterestUnderSection1023_05b.TaxDeposited < part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld ? decimal.Zero : part1.InterestUnderSection1023_05b.TaxDeposited - part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld;
            model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDepositedInExcess = part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited < part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited - part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld;
            model.Part1.DividendsAct142017.TaxDepositedInExcess = part1.DividendsAct142017.TaxDeposited < part1.DividendsAct142017.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsAct142017.TaxDeposited - part1.DividendsAct142017.AdjustedTotalTaxWithheld;
            model.Part1.OtherPayments.TaxDepositedInExcess = part1.OtherPayments.TaxDeposited < part1.OtherPayments.AdjustedTotalTaxWithheld ? decimal.Zero : part1.OtherPayments.TaxDeposited - part1.OtherPayments.AdjustedTotalTaxWithheld;

            // Total.TaxDeposited is set here and again in CalculateBalanceDue from the same lines,
            // so both steps leave it with the same value.
            model.Part1.Total.TaxDeposited = SumTotalTaxDeposited(model.Part1);
            // Sums the clamped per-line excesses, so a shortfall on one line does not cancel an
            // excess on another.
            model.Part1.Total.TaxDepositedInExcess = SumTotalTaxDepositedInExcess(model.Part1);

            return model;
        }

        /// <summary>
        /// Part 1 deposits are inputs on the model. This sums them as given, with no check that
        /// they match the Part 2 monthly deposits.
        /// </summary>
        private decimal SumTotalTaxDeposited(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.TaxDeposited
                + mp1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited
                + mp1.JudicialOrExtrajudicialIndemnification.TaxDeposited
                + mp1.DividendsPreferentialRateSpecialAct.TaxDeposited
                + mp1.DividendsWithhold15.TaxDeposited
                + mp1.CompensationPaidSport.TaxDeposited
                + mp1.InterestUnderSection1023_04.TaxDeposited
                + mp1.InterestUnderSection1023_05b.TaxDeposited
                + mp1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited
                + mp1.DividendsAct142017.TaxDeposited
                + mp1.OtherPayments.TaxDeposited;
        }

        /// <summary>
        /// Adds the eleven clamped excess values, so the total is never negative.
        /// </summary>
        private decimal SumTotalTaxDepositedInExcess(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.TaxDepositedInExcess
                + mp1.ServicesRenderedByCorporationsAndPartnership.TaxDepositedInExcess
                + mp1.JudicialOrExtrajudicialIndemnification.TaxDepositedInExcess
                + mp1.DividendsPreferentialRateSpecialAct.TaxDepositedInExcess
                + mp1.DividendsWithhold15.TaxDepositedInExcess
                + mp1.CompensationPaidSport.TaxDepositedInExcess
                + mp1.InterestUnderSection1023_04.TaxDepositedInExcess
                + mp1.InterestUnderSection1023_05b.TaxDepositedInExcess
                + mp1.DividendsFromIndustrialDevelopmentIncome.TaxDepositedInExcess
                + mp1.DividendsAct142017.TaxDepositedInExcess
                + mp1.OtherPayments.TaxDepositedInExcess;
        }

        /// <summary>
        /// Mirror of the excess step: per line, the part of the adjusted withholding not yet
        /// covered by deposits, floored at zero. For any line at most one of BalanceDue and
        /// TaxDepositedInExcess is non-zero.
        /// </summary>
        private I480_6B1NewModel CalculateBalanceDue(I480_6B1NewModel model)
        {
            var part1 = model.Part1;

            // Example: adjusted 100 and deposited 80 give a balance due of 20. Deposited 120 gives
            // zero, with the 20 recorded as excess instead. Equal amounts give zero in both
            // fields.
            model.Part1.ServicesRenderedByIndividuals.BalanceDue = part1.ServicesRenderedByIndividuals.TaxDeposited > part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld ? decimal.Zero : part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld - part1.ServicesRenderedByIndividuals.TaxDeposited;
            model.Part1.ServicesRenderedByCorporationsAndPartnership.BalanceDue = part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited > part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld ? decimal.Zero : part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld - part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited;
            model.Part1.JudicialOrExtrajudicialIndemnification.BalanceDue = part1.JudicialOrExtrajudicialIndemnification.TaxDeposited > part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld ? decimal.Zero : part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld - part1.JudicialOrExtrajudicialIndemnification.TaxDeposited;
            model.Part1.DividendsPreferentialRateSpecialAct.BalanceDue = part1.DividendsPreferentialRateSpecialAct.TaxDeposited > part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld - part1.DividendsPreferentialRateSpecialAct.TaxDeposited;
            model.Part1.DividendsWithhold15.BalanceDue = part1.DividendsWithhold15.TaxDeposited > part1.DividendsWithhold15.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsWithhold15.AdjustedTotalTaxWithheld - part1.DividendsWithhold15.TaxDeposited;
            model.Part1.CompensationPaidSport.BalanceDue = part1.CompensationPaidSport.TaxDeposited > part1.CompensationPaidSport.AdjustedTotalTaxWithheld ? decimal.Zero : part1.CompensationPaidSport.AdjustedTotalTaxWithheld - part1.CompensationPaidSport.TaxDeposited;
            model.Part1.InterestUnderSection1023_04.BalanceDue = part1.InterestUnderSection1023_04.TaxDeposited > part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld ? decimal.Zero : part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld - part1.InterestUnderSection1023_04.TaxDeposited;
            model.Part1.InterestUnderSection1023_05b.BalanceDue = part1.InterestUnderSection1023_05b.TaxDeposited > part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld ? decimal.Zero : part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld - part1.InterestUnderSection1023_05b.TaxDeposited;
            model.Part1.DividendsFromIndustrialDevelopmentIncome.BalanceDue = part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited > part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld - part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited;
            model.Part1.DividendsAct142017.BalanceDue = part1.DividendsAct142017.TaxDeposited > part1.DividendsAct142017.AdjustedTotalTaxWithheld ? decimal.Zero : part1.DividendsAct142017.AdjustedTotalTaxWithheld - part1.DividendsAct142017.TaxDeposited;
            model.Part1.OtherPayments.BalanceDue = part1.OtherPayments.TaxDeposited > part1.OtherPayments.AdjustedTotalTaxWithheld ? decimal.Zero : part1.OtherPayments.AdjustedTotalTaxWithheld - part1.OtherPayments.TaxDeposited;

            // Recomputed so this step stays correct when called on its own; the value matches the
            // one set in CalculateTaxDepositedInExcess.
            model.Part1.Total.TaxDeposited = SumTotalTaxDeposited(model.Part1);
            model.Part1.Total.BalanceDue = SumTotalBalanceDue(model.Part1);

            return model;
        }

        /// <summary>
        /// Adds the eleven clamped balances, so the total balance due is never negative and is not
        /// reduced by excess deposits on other lines.
        /// </summary>
        private decimal SumTotalBalanceDue(I480_6B1Part1Model mp1)
        {
            return mp1.ServicesRenderedByIndividuals.BalanceDue
                + mp1.ServicesRenderedByCorporationsAndPartnership.BalanceDue
                + mp1.JudicialOrExtrajudicialIndemnification.BalanceDue
                + mp1.DividendsPreferentialRateSpecialAct.BalanceDue
                + mp1.DividendsWithhold15.BalanceDue
                + mp1.CompensationPaidSport.BalanceDue
                + mp1.InterestUnderSection1023_04.BalanceDue
                + mp1.InterestUnderSection1023_05b.BalanceDue
                + mp1.DividendsFromIndustrialDevelopmentIncome.BalanceDue
                + mp1.DividendsAct142017.BalanceDue
                + mp1.OtherPayments.BalanceDue;
        }

        /// <summary>
        /// Public so Part 2 can be recomputed alone, but it reads Part1.Total credit fields, so
        /// those must already be current, as CalculateTotals ensures. The monthly AmountPaid,
        /// TaxWithheld and TaxDeposited are inputs and are not changed, apart from the Part 2
        /// totals.
        /// </summary>
        public I480_6B1NewModel CalculatePart2Totals(I480_6B1NewModel model)
        {
            var part2 = model.Part2;

            // Difference is signed and not clamped. For example, 500 withheld and 450 deposited
            // give 50, while 600 deposited gives -100.
            model.Part2.January.Difference = part2.January.TaxWithheld - part2.January.TaxDeposited;
            model.Part2.February.Difference = part2.February.TaxWithheld - part2.February.TaxDeposited;
            model.Part2.March.Difference = part2.March.TaxWithheld - part2.March.TaxDeposited;
            model.Part2.April.Difference = part2.April.TaxWithheld - part2.April.TaxDeposited;
            model.Part2.May.Difference = part2.May.TaxWithheld - part2.May.TaxDeposited;
            model.Part2.June.Difference = part2.June.TaxWithheld - part2.June.TaxDeposited;
            model.Part2.July.Difference = part2.July.TaxWithheld - part2.July.TaxDeposited;
            model.Part2.August.Difference = part2.August.TaxWithheld - part2.August.TaxDeposited;
            model.Part2.September.Difference = part2.September.TaxWithheld - part2.September.TaxDeposited;
            model.Part2.October.Difference = part2.October.TaxWithheld - part2.October.TaxDeposited;
            model.Part2.November.Difference = part2.November.TaxWithheld - part2.November.TaxDeposited;
            model.Part2.December.Difference = part2.December.TaxWithheld - part2.December.TaxDeposited;

            // Replaces the Part 2 totals set by CalculateI4806B1 with the sum of the twelve
            // months, so edits to individual months flow through.
            model.Part2.Total.AmountPaid = SumTotalAmountPaid(model.Part2);
            model.Part2.Total.TaxWithheld = SumTotalTaxWithheld(model.Part2);
            // Totals the signed monthly differences, so a month with excess deposits offsets a
            // month that was under-deposited.
            model.Part2.Total.Difference = SumTotalDiference(model.Part2);
            model.Part2.Total.TaxDeposited = SumTotalTaxDeposited(model.Part2);
            // Net equals total withheld minus deposits, previous-year credit and deemed-dividend
            // credit, and ToBePaid is that net floored at zero. Example: 1000 withheld, 800
            // deposited, 100 credit and 50 deemed give 50 to be paid.
            model.Part2.Total.ToBePaid = (model.Part2.Total.TaxWithheld - (model.Part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends)) < decimal.Zero ? decimal.Zero : model.Part2.Total.TaxWithheld - (model.Part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends);
            // ToBeCredited is the negative of the same net when the net is below zero, and zero
            // otherwise. With 900 deposited in the example above, the net is -50, so ToBePaid is 0
            // and ToBeCredited is 50. A net of exactly zero leaves both fields at zero.
            model.Part2.Total.ToBeCredited = (model.Part2.Total.TaxWithheld - (model.Part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends)) < decimal.Zero ? (model.Part2.Total.TaxDeposited + model.Part1.Total.CreditFromPreviousYear + model.Part1.Total.CreditFromDeemedDividends) - model.Part2.Total.TaxWithheld : decimal.Zero;

            return model;
        }

        /// <summary>
        /// Overload for Part 2 that adds the twelve months and leaves out Part2.Total.
        /// </summary>
        private decimal SumTotalAmountPaid(I480_6B1Part2Model mp2)
        {
            return mp2.January.AmountPaid
                + mp2.February.AmountPaid
                + mp2.March.AmountPaid
                + mp2.April.AmountPaid
                + mp2.May.AmountPaid
                + mp2.June.AmountPaid
                + mp2.July.AmountPaid
                + mp2.August.AmountPaid
                + mp2.September.AmountPaid
                + mp2.October.AmountPaid
                + mp2.November.AmountPaid
                + mp2.December.AmountPaid;
        }

        /// <summary>
        /// Adds the twelve monthly withholdings; this total drives the ToBePaid and ToBeCredited
        /// results.
        /// </summary>
        private decimal SumTotalTaxWithheld(I480_6B1Part2Model mp2)
        {
            return mp2.January.TaxWithheld
                + mp2.February.TaxWithheld
                + mp2.March.TaxWithheld
                + mp2.April.TaxWithheld
                + mp2.May.TaxWithheld
                + mp2.June.TaxWithheld
                + mp2.July.TaxWithheld
                + mp2.August.TaxWithheld
                + mp2.September.TaxWithheld
                + mp2.October.TaxWithheld
                + mp2.November.TaxWithheld
                + mp2.December.TaxWithheld;
        }

        /// <summary>
        /// Adds the twelve signed monthly differences; the result equals total withheld minus total
        /// deposited.
        /// </summary>
        private decimal SumTotalDiference(I480_6B1Part2Model mp2)
        {
            return mp2.January.Difference
                + mp2.February.Difference
                + mp2.March.Difference
                + mp2.April.Difference
                + mp2.May.Difference
                + mp2.June.Difference
                + mp2.July.Difference
                + mp2.August.Difference
                + mp2.September.Difference
                + mp2.October.Difference
                + mp2.November.Difference
                + mp2.December.Difference;
        }

        /// <summary>
        /// Monthly deposits are inputs that no code here sets, so this reflects whatever the caller
        /// stored in each month.
        /// </summary>
        private decimal SumTotalTaxDeposited(I480_6B1Part2Model mp2)
        {
            return mp2.January.TaxDeposited
                + mp2.February.TaxDeposited
                + mp2.March.TaxDeposited
                + mp2.April.TaxDeposited
                + mp2.May.TaxDeposited
                + mp2.June.TaxDeposited
                + mp2.July.TaxDeposited
                + mp2.August.TaxDeposited
                + mp2.September.TaxDeposited
                + mp2.October.TaxDeposited
                + mp2.November.TaxDeposited
                + mp2.December.TaxDeposited;
        }
    }
}
