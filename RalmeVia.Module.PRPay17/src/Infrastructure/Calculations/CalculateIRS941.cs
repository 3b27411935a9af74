/*
 * Computes quarterly Form 941 figures from a set of payroll checks: Part 1 line amounts, monthly
 * liabilities and Schedule B daily liabilities. GetNewIRS941Calculation does the work. It runs
 * GetMedicarePlusExcessOver and then GetTaxableSocialSecurityWages, which both walk each
 * employee's checks in pay-date order and rewrite fields on those same payroll objects. It then
 * places the quarter's checks into month and day buckets. ReturnPart1 keeps the amounts stored on
 * the model or replaces them from that calculation, and ReturnScheduleB copies its rounded daily
 * totals. Because both passes change their input, a second calculation over the same objects
 * starts from amounts that are already capped.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    public static class CalculateIRS941
    {
        /// <summary>
        /// Recalculates the wage and tax lines when ForceRecalcPart1 is set and the monthly
        /// liabilities when ForceRecalc is set. With neither flag, the stored bases are taxed again
        /// and totalled.
        /// </summary>
        public static IRS941Part1 ReturnPart1(IEnumerable<PayrollCalculationModel> payrolls,
            Company company, Application app, IRS941Model model)
        {
            var part = model.Part1 ?? new IRS941Part1Model();
            var section = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);
            var from = section[0];

            // Counts distinct employees with positive wages, commissions, allowances or other pay
            // dated on or after the quarter's first day. Tips alone do not count an employee.
            var numOfEmployees = payrolls.Where(p => p.Taxable != null && p.Taxable.Wages + p.Taxable.Commissions + p.Taxable.Allowances + p.Taxable.Other > decimal.Zero && p.PayDate >= from)
                    .Select(x => x.EmployeeId).Distinct().ToList().Count();

            var mon1 = part.FirstMonthLiability;
            var mon2 = part.SecondMonthLiability;
            var mon3 = part.ThirdMonthLiability;
            var total = mon1 + mon2 + mon3;
            var twa = part.TaxableSocialSecurityWages;
            // The 12.4% Social Security and 2.9% Medicare rates are the combined employer and
            // employee rates, and 0.9% is Additional Medicare. For example, 1,000.00 of wages
            // gives 124.00.
            var ssn = (twa * 0.124m).RoundEven(app.SystemSetup.NumberRoundDecimals);
            var tta = part.TaxableSocialSecurityTips;
            var tssn = (tta * 0.124m).RoundEven(app.SystemSetup.NumberRoundDecimals);
            var wata = part.TaxableMedicareWagesTips;
            var mdicare = (wata * 0.029m).RoundEven(app.SystemSetup.NumberRoundDecimals);
            var taw = part.TaxableAdditionalMedicareWagesTips;
            var amdicare = (taw * 0.009m).RoundEven(app.SystemSetup.NumberRoundDecimals);

            IRS941CalculationModel irs = null;
            if (part.ForceRecalcPart1)
            {
                // Line amounts come from the per-day buckets. They are summed before rounding,
                // while the month liabilities use per-day rounded totals. The Social Security wage
                // base is left unrounded. Adjustments and deposits are zeroed on the stored part,
                // so the totals below ignore any entered values.
                irs = GetNewIRS941Calculation(payrolls, app, company.Id, model.Quarter);

                twa = irs.Months.Sum(x => x.TaxableSsnWagesAmounts.Sum());
                ssn = irs.Months.Sum(x => x.TaxableSsnWagesAmountsPercent.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);
                tta = irs.Months.Sum(x => x.TaxableSSTipsAmounts.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);
                tssn = irs.Months.Sum(x => x.TaxableSSTipsAmountsPercent.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);
                wata = irs.Months.Sum(x => x.TaxableMedicareWagesTipsAmounts.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);
                mdicare = irs.Months.Sum(x => x.TaxableMedicareWagesTipsAmountsPercent.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);
                taw = irs.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmounts.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);
                amdicare = irs.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmountsPercent.Sum()).RoundEven(app.SystemSetup.NumberRoundDecimals);

                part.TaxDueOnUnreportedTips = decimal.Zero;
                part.AdjusmentForFractionsOfCents = decimal.Zero;
                part.AdjusmentForSickPay = decimal.Zero;
                part.AdjusmentForTipsAndGroupTermLifeInsurance = decimal.Zero;
                part.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter = decimal.Zero;
            }

            if (part.ForceRecalc)
            {
                // When both flags are set, this reuses the calculation from above, so the in-place
                // capping passes don't run twice over the same payroll objects.
                irs = irs ?? GetNewIRS941Calculation(payrolls, app, company.Id, model.Quarter);
                mon1 = irs.Months[0].Total;
                mon2 = irs.Months[1].Total;
                mon3 = irs.Months[2].Total;
                total = mon1 + mon2 + mon3;
            }

            // Example: ssn 124.00 plus Medicare 29.00 gives 153.00. Tax on unreported tips and the
            // adjustments are then added, and the result is rounded away from zero to cents.
            var sumtwataamdtotal = ssn + tssn + mdicare + amdicare;
            var toatax = sumtwataamdtotal + part.TaxDueOnUnreportedTips;
            var taxat = (toatax + part.AdjusmentForFractionsOfCents + part.AdjusmentForSickPay +
                         part.AdjusmentForTipsAndGroupTermLifeInsurance).RoundAway(2);
            var sumlin11datpri = part.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter +
                                 part.COBRAPremiumAssistancePayments;
            var totaxt = taxat - part.QualifiedSmallBusinessPayrollTaxCredit;
            // At most one of balance due and overpayment is non-zero. With 500.00 of tax after
            // credits and 450.00 of deposits plus COBRA payments, BalanceDue is 50.00. Equal
            // amounts give zero for both.
            var balad = totaxt > sumlin11datpri ? (totaxt - sumlin11datpri).RoundAway(app.SystemSetup.NumberRoundDecimals) : decimal.Zero;
            var overp = sumlin11datpri > totaxt ? (sumlin11datpri - totaxt).RoundAway(app.SystemSetup.NumberRoundDecimals) : decimal.Zero;

            return new IRS941Part1()
            {
                NumberOfEmployeesInThePaidPeriod = numOfEmployees,
                TaxableSocialSecurityWages = twa,
                TaxableSocialSecurityWagesTotal = ssn,
                TaxableSocialSecurityTips = tta,
                TaxableSocialSecurityTipsTotal = tssn,
                TaxableMedicareWagesTips = wata,
                TaxableMedicareWagesTipsTotal = mdicare,
                TaxableAdditionalMedicareWagesTips = taw,
                TaxableAdditionalMedicareWagesTipsTotal = amdicare,
                TotalSocialSecurityAndMedicare = sumtwataamdtotal,
                TotalTaxesBeforeAdjustments = toatax,
                TotalTaxesAfterAdjustments = taxat,
                SumLines11And12a = sumlin11datpri,
                BalanceDue = balad,
                Overpayment = overp,
                FirstMonthLiability = mon1,
                SecondMonthLiability = mon2,
                ThirdMonthLiability = mon3,
                TotalLiability = total,
                AdjusmentForFractionsOfCents = part.AdjusmentForFractionsOfCents,
                TotalTaxesAfterAdjustmentsAndCredits = totaxt
            };
        }

        /// <summary>
        /// Copies each month's rounded daily liabilities into a Schedule B initialized at the
        /// quarter start. Indexes match month for month, so schb.Months needs at least as many
        /// entries as irs.Months.
        /// </summary>
        public static IRS941ScheduleB ReturnScheduleB(IEnumerable<PayrollCalculationModel> payrolls,
            Application app, string companyId, int quarter)
        {
            var section = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);

            var schb = IRS941ScheduleB.Initialize(section[0]);

            var irs = GetNewIRS941Calculation(payrolls, app, companyId, quarter);
            var months = 0;
            foreach (var month in irs.Months)
            {
                schb.Months[months].Amounts = month.TotalPercent;
                schb.Months[months].Total = month.TotalPercent.Sum(a => a);
                months++;
            }

            schb.MonthTotal = irs.Months.Sum(t => t.TotalPercent.Sum(s => s));

            return schb;
        }

        /// <summary>
        /// Writes Deductions.MedicarePlus on each check, changing the given objects and returning
        /// the same sequence. Checks dated before the quarter still count toward the threshold.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var emps = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var minWage = app.Payroll.Values.MedicarePlusMinimumWageBase;

            foreach (var emp in emps)
            {
                var payChecks =
                    payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(a => a.PayDate);

                decimal wagesAcumulated = default(decimal);

                foreach (var payment in payChecks)
                {
                    // Capping the running total at the threshold before adding means each check
                    // reports only its own excess. With a 200,000 threshold, a 10,000 check at
                    // 195,000 gives 5,000, and the next 8,000 check starts from 200,000 and gives
                    // 8,000.
                    if (wagesAcumulated > minWage)
                        wagesAcumulated = minWage;

                    wagesAcumulated += payment.Taxable.Sum();

                    decimal medPlus = wagesAcumulated > minWage
                        ? wagesAcumulated - minWage
                        : decimal.Zero;

                    payment.Deductions.MedicarePlus = medPlus;
                }
            }

            return payrolls;
        }

        /// <summary>
        /// Walks each employee's checks by pay date, with pendingWageBase holding the unused room
        /// under the yearly maximum, and caps the Taxable fields in place.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var emps = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var maxWageBase = (decimal)app.Payroll.Values.SSMaximumBaseWage;

            foreach (var emp in emps)
            {
                var payChecks =
                    payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(a => a.PayDate);

                decimal pendingWageBase = maxWageBase;

                foreach (var payment in payChecks)
                {
                    var taxableWagesAndTips = 
                        payment.Taxable.Wages + 
                        payment.Taxable.Commissions + 
                        payment.Taxable.Allowances + 
                        payment.Taxable.Other;

                    var subTotal = payment.Taxable.Sum();

                    // Total keeps the uncapped Taxable.Sum(), which the Medicare lines later use.
                    payment.Taxable.Total = payment.Taxable.Sum();

                    // Non-tip pay fills the remaining room, so Wages becomes the room and every
                    // other field is zeroed. Once the room reaches zero, later checks with
                    // non-negative pay land here with Wages 0.
                    if (taxableWagesAndTips >= pendingWageBase)
                    {
                        payment.Taxable.Wages = pendingWageBase;
                        payment.Taxable.Commissions = decimal.Zero;
                        payment.Taxable.Allowances = decimal.Zero;
                        payment.Taxable.Tips = decimal.Zero;
                        payment.Taxable.Other = decimal.Zero;
                        payment.Informational.Law324 = decimal.Zero;
                        pendingWageBase = decimal.Zero;
                        continue;
                    }

                    // Here the non-tip pay fits but the tips overflow. Example: with room 400, pay
                    // 300 and a Taxable.Sum() of 500, Wages is 300 and Tips is 100.
                    if (subTotal >= pendingWageBase)
                    {
                        payment.Taxable.Wages = taxableWagesAndTips;
                        payment.Taxable.Commissions = decimal.Zero;
                        payment.Taxable.Allowances = decimal.Zero;
                        payment.Taxable.Other = decimal.Zero;
                        payment.Informational.Law324 = decimal.Zero;
                        payment.Taxable.Tips = pendingWageBase - taxableWagesAndTips;
                        pendingWageBase = decimal.Zero;
                        continue;
                    }

                    pendingWageBase -= subTotal;
                }
            }

            return payrolls;
        }

        /// <summary>
        /// The Additional Medicare pass runs first so that it reads Taxable.Sum() before the Social
        /// Security pass rewrites those fields.
        /// </summary>
        public static IRS941CalculationModel GetNewIRS941Calculation(IEnumerable<PayrollCalculationModel> payrolls,
                Application app, string companyId, int quarter)
        {
            var section = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = section[0];

            var irs = IRS941CalculationModel.Initialize(from);
            var paymentsWithoutMedicarePlusYet = GetMedicarePlusExcessOver(payrolls, app);
            var paymentsFinal = GetTaxableSocialSecurityWages(paymentsWithoutMedicarePlusYet, app);
            var filtered = paymentsFinal.Where(x => x.PayDate >= from);
            foreach (var checkk in filtered)
            {
                var taxableWagesAndTips = checkk.Taxable.Wages + checkk.Taxable.Commissions + checkk.Taxable.Allowances + checkk.Taxable.Other;
                var taxableWagesAndTipsPercent = taxableWagesAndTips * 0.124m;
                var taxableTipsPercent = checkk.Taxable.Tips * 0.124m;
                var taxableMedicareWagesTips = checkk.Taxable.Total;
                var taxableMedicareWagesTipsPercent = checkk.Taxable.Total * 0.029m;
                var maxTaxable = checkk.Deductions.MedicarePlus;
                var maxTaxablePercent = checkk.Deductions.MedicarePlus * 0.009m;

                // The month index is the offset from the quarter's first month, and the day index
                // is zero-based. A check paid 15 May in a quarter starting 1 April goes to
                // Months[1], slot 14.
                irs.Months[checkk.PayDate.Month - from.Month].TaxableSsnWagesAmounts[checkk.PayDate.Day - 1] += taxableWagesAndTips;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableSsnWagesAmountsPercent[checkk.PayDate.Day - 1] += taxableWagesAndTipsPercent;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableSSTipsAmounts[checkk.PayDate.Day - 1] += checkk.Taxable.Tips;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableSSTipsAmountsPercent[checkk.PayDate.Day - 1] += taxableTipsPercent;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableMedicareWagesTipsAmounts[checkk.PayDate.Day - 1] += taxableMedicareWagesTips;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableMedicareWagesTipsAmountsPercent[checkk.PayDate.Day - 1] += taxableMedicareWagesTipsPercent;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesTipsAmounts[checkk.PayDate.Day - 1] += maxTaxable;

                irs.Months[checkk.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesTipsAmountsPercent[checkk.PayDate.Day - 1] += maxTaxablePercent;

                irs.Months[checkk.PayDate.Month - from.Month].TotalPercent[checkk.PayDate.Day - 1] +=
                    (taxableWagesAndTipsPercent +
                     taxableTipsPercent +
                     taxableMedicareWagesTipsPercent +
                     maxTaxablePercent);
            }

            // Each day's combined tax is rounded away from zero before summing, so each month
            // Total and MonthTotal equal the sum of the rounded daily figures that Schedule B
            // shows.
            foreach (var irsMonth in irs.Months)
            {
                var ll = 0;
                foreach (var imprsMonthDays in irsMonth.TotalPercent)
                {
                    irsMonth.TotalPercent[ll] = imprsMonthDays.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    ll++;
                }
                irsMonth.Total = irsMonth.TotalPercent.Sum(a => a);
                irs.MonthTotal += irsMonth.Total;
            }
            return irs;
        }
    }
}
