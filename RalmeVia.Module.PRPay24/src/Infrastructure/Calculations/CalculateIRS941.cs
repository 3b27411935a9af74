/*
 * Builds the quarterly payroll tax figures for a 941 return. GetNewIRS941Calculation first runs
 * GetMedicarePlusExcessOver and then GetTaxableSocialSecurityWages over all given paychecks; these
 * rewrite each paycheck's deduction and taxable amounts in place, in pay-date order. It then puts
 * the quarter's paychecks into per-month, per-day arrays of tax bases and tax amounts. ReturnPart1
 * combines stored Part 1 values with those arrays when its recalculation flags are set, and
 * derives a balance due or an overpayment. ReturnScheduleB copies the daily tax totals into a
 * schedule, while earlier paychecks in the input count toward the year-to-date limits but stay out
 * of the quarter's arrays.
 */
using NCalc;
using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay24.Models.IRS94X.IRS941;
using RalmeVia.Module.PRPay24.Models.Month;
using RalmeVia.Module.PRPay24.Models.Payroll;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay24.Infrastructure.Calculations {
    public static class CalculateIRS941 {
        /// <summary>
        /// Return part 1
        ///</summary>
        public static IRS941Part1 ReturnPart1(IEnumerable<PayrollCalculationModel> payrolls,
            Company company, Application app, IRS941Model model) {
            // When the model has no Part 1, every stored input starts at zero; otherwise part1 is
            // the model's own object, so the zeroing and the Line12 assignment below change it.
            var part1 = model.Part1 ?? new IRS941Part1Model();
            var dates = RalmeVia.Utils.Helpers.DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);
            var from = dates[0];
            // Counts distinct employees with positive wages, commissions, allowances and other pay
            // on or after the quarter's first day; tips alone do not count an employee, and no end
            // date is applied.
            var quartlyEmployeeCount = payrolls.Where(p => p.Taxable != null &&
                p.Taxable.Wages + p.Taxable.Commissions + p.Taxable.Allowances + p.Taxable.Other > 0 && p.PayDate >= from)
                .Select(x => x.EmployeeId).Distinct().ToList().Count();
            decimal line2 = part1.FirstMonthLiability;
            decimal line4 = part1.SecondMonthLiability;
            decimal line6 = part1.ThirdMonthLiability;
            decimal line7 = line2 + line4 + line6;
            decimal line5a = part1.TaxableSocialSecurityWages;
            // The rate is applied to the stored base and rounded away from zero, e.g. 10,000.00 of
            // wages gives 1,240.00; 5b uses the same rate, 5c uses 0.029 and 5d uses 0.009.
            decimal line5a2 = (line5a * 0.124m).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal line5b = part1.TaxableSocialSecurityTips;
            decimal line5b2 = (line5b * 0.124m).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal line5c = part1.TaxableMedicareWagesTips;
            decimal line5c2 = (line5c * 0.029m).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal line5d = part1.TaxableAdditionalMedicareWagesTips;
            decimal line5d2 = (line5d * 0.009m).RoundAway(app.SystemSetup.NumberRoundDecimals);
            // If there's something changed. Recalculate part 1
            IRS941CalculationModel quarterCalculation = null;
            if (part1.ForceRecalcPart1) {
                IRS941CalculationModel newCalculation = quarterCalculation = GetNewIRS941Calculation(payrolls, app, company.Id, model.Quarter);
                // Bases and taxes are summed across every day of the three months; the 5a base is
                // the only sum here left unrounded.
                line5a = newCalculation.Months.Sum(x => x.TaxableSsnWagesAmounts.Sum());
                line5a2 = newCalculation.Months.Sum(x => x.TaxableSsnWagesAmountsPercent.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                line5b = newCalculation.Months.Sum(x => x.TaxableSSTipsAmounts.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                line5b2 = newCalculation.Months.Sum(x => x.TaxableSSTipsAmountsPercent.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                line5c = newCalculation.Months.Sum(x => x.TaxableMedicareWagesTipsAmounts.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                line5c2 = newCalculation.Months.Sum(x => x.TaxableMedicareWagesTipsAmountsPercent.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                line5d = newCalculation.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmounts.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                line5d2 = newCalculation.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmountsPercent.Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
                part1.TaxDueOnUnreportedTips = 0;
                part1.Line7 = 0;
                part1.Line8 = 0;
                part1.Line9 = 0;
                part1.Line11 = 0;
            }
            if (part1.ForceRecalc) {
                // Each call to GetNewIRS941Calculation rebuilds the whole quarter and rewrites
                // paycheck amounts, so the calculation made above is reused when both flags are set.
                IRS941CalculationModel newCalculation = quarterCalculation ?? GetNewIRS941Calculation(payrolls, app, company.Id, model.Quarter);
                line2 = newCalculation.Months[0].Total;
                line4 = newCalculation.Months[1].Total;
                line6 = newCalculation.Months[2].Total;
                line7 = line2 + line4 + line6;
            }
            decimal line5e = 0;
            line5e = line5a2 + line5b2 + line5c2 + line5d2;

            decimal line6a = part1.Line3 + line5e + part1.TaxDueOnUnreportedTips;
            decimal line10a = (line6a + part1.Line7 + part1.Line8 + part1.Line9).RoundAway(2);
            part1.Line12 = (line10a - part1.Line11) <= 0 ? 0 : line10a - part1.Line11;
            // At most one of balance due and overpayment is nonzero: with Line12 at 2,300, a
            // Line13 of 2,000 gives a balance due of 300, and a Line13 of 2,500 gives an
            // overpayment of 200.
            decimal line13 = part1.Line12 > part1.Line13 ? (part1.Line12 - part1.Line13).RoundAway(app.SystemSetup.NumberRoundDecimals) : 0;
            decimal overpayment = part1.Line13 > part1.Line12 ? (part1.Line13 - part1.Line12).RoundAway(app.SystemSetup.NumberRoundDecimals) : 0;

            return new IRS941Part1 {
                NumberOfEmployeesInThePaidPeriod = quartlyEmployeeCount,
                TaxableSocialSecurityWages = line5a,
                TaxableSocialSecurityWagesTotal = line5a2,
                TaxableSocialSecurityTips = line5b,
                TaxableSocialSecurityTipsTotal = line5b2,
                TaxableMedicareWagesTips = line5c,
                TaxableMedicareWagesTipsTotal = line5c2,
                TaxableAdditionalMedicareWagesTips = line5d,
                TaxableAdditionalMedicareWagesTipsTotal = line5d2,
                Line2 = part1.Line2,
                Line3 = part1.Line3,
                Line5e = line5e,
                Line6 = line6a,
                Line7 = part1.Line7,
                Line10 = line10a,
                Line11 = part1.Line11,
                Line12 = part1.Line12,
                BalanceDue = line13,
                Overpayment = overpayment,
                FirstMonthLiability = line2,
                SecondMonthLiability = line4,
                ThirdMonthLiability = line6,
                TotalLiability = line7
            };
        }

        /// <summary>
        /// Return schedule B
        /// 1 - 1st month day amounts; 2 - 2nd month day amounts; 3 - 3rd month day amounts;
        /// Z - tax liability for month
        /// </summary>
        public static IRS941ScheduleB ReturnScheduleB(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int quarter) {
            // Builds a fresh calculation, so calling this also rewrites the given paychecks'
            // taxable and deduction amounts.
            var dates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var percent = IRS941ScheduleB.Initialize(dates[0]);
            IRS941CalculationModel calc = GetNewIRS941Calculation(payrolls, app, companyId, quarter);
            int month = 0;
            foreach (var monthD in calc.Months) {
                // Each month receives the daily total-tax array itself, already rounded per day by
                // GetNewIRS941Calculation, along with its sum.
                percent.Months[month].Amounts = monthD.TotalPercent;
                percent.Months[month].Total = monthD.TotalPercent.Sum(a => a);
                month++;
            }
            percent.MonthTotal = calc.Months.Sum(t => t.TotalPercent.Sum(s => s));
            return percent;
        }

        /// <summary>
        /// Add Medicare Plus - Medicare Excess Over value = if they have more than 250,000 accumulated - this is going to be subtracted from the Medicare Base page - 130
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app) {
            var employees = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            // Set this param in system setup
            decimal accumulatedBase = app.Payroll.Values.MedicarePlusMinimumWageBase;

            // Each employee's paychecks are walked in pay-date order, so the running total crosses
            // the base at the right paycheck.
            foreach (var emp in employees) {
                var empPayrolls = payrolls.Where(x => x.EmployeeId.In<string>(emp)).OrderBy(a => a.PayDate);
                decimal accumulated = 0;
                foreach (var payroll in empPayrolls) {
                    // Once the running total has passed the base, it is reset to the base before
                    // the next paycheck is added, so each paycheck's excess is only its own share
                    // above the base. Example with a base of 200,000: a running 190,000 plus a
                    // 15,000 paycheck gives an excess of 5,000, and a following 8,000 paycheck
                    // restarts at 200,000 and gives 8,000.
                    if (accumulated > accumulatedBase) {
                        accumulated = accumulatedBase;
                    }

                    // The full Taxable.Sum() is used here, which is why this must run before
                    // GetTaxableSocialSecurityWages caps those amounts.
                    accumulated += payroll.Taxable.Sum();
                    decimal excessOver = accumulated > accumulatedBase ? accumulated - accumulatedBase : 0;
                    payroll.Deductions.MedicarePlus = excessOver;
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Add Taxable Social Security Wages - this has the maximum wage, but we just need to add some more details
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app) {
            // All employees id's
            var employees = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            // Set this param in system setup
            decimal accumulatedBase = (decimal)app.Payroll.Values.SSMaximumBaseWage;

            foreach (var emp in employees) {
                var empPayrolls = payrolls.Where(x => x.EmployeeId.In<string>(emp)).OrderBy(a => a.PayDate);
                // accumulated holds the room left under the Social Security wage base; it starts
                // at the full base and shrinks by each paycheck's Taxable.Sum().
                decimal accumulated = accumulatedBase;
                foreach (var payroll in empPayrolls) {
                    decimal wages = payroll.Taxable.Wages + payroll.Taxable.Commissions + payroll.Taxable.Allowances + payroll.Taxable.Other;
                    decimal otherEarnings = payroll.Taxable.Sum();
                    // Total keeps the uncapped sum from before any clipping below, and
                    // GetNewIRS941Calculation takes its Medicare figures from it.
                    payroll.Taxable.Total = payroll.Taxable.Sum();
                    // When the wage parts alone reach the remaining room, the paycheck's Social
                    // Security wages become exactly that room and everything else is dropped. Once
                    // the room is zero, any later paycheck with nonnegative wages lands here and
                    // is cut to zero.
                    if (wages >= accumulated) {
                        payroll.Taxable.Wages = accumulated;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Informational.Law324 = 0;
                        accumulated = 0;
                        continue;
                    }

                    // Otherwise, if the full sum reaches the room, the wage parts are merged into
                    // Wages and Tips takes what room is left. Example: room 5,000, wage parts
                    // 4,000 and sum 6,000 give Wages 4,000 and Tips 1,000.
                    if (otherEarnings >= accumulated) {
                        payroll.Taxable.Wages = wages;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Informational.Law324 = 0;
                        payroll.Taxable.Tips = accumulated - wages;
                        accumulated = 0;
                        continue;
                    }

                    // Below the limit, the paycheck is left unchanged and the room shrinks by its
                    // full sum.
                    accumulated -= otherEarnings;
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Returns the month + day calculation
        /// </summary>
        public static IRS941CalculationModel GetNewIRS941Calculation(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int quarter) {
            var dates = RalmeVia.Utils.Helpers.DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            DateTime from = dates[0];
            IRS941CalculationModel irs941 = IRS941CalculationModel.Initialize(from);

            // 5a - Taxable Social Security Wages
            foreach (var paycheck in GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app).Where(x => x.PayDate >= from)) {
                decimal taxableWagesSsn = paycheck.Taxable.Wages + paycheck.Taxable.Commissions + paycheck.Taxable.Allowances + paycheck.Taxable.Other,
                taxableSsnWagesAmounts = taxableWagesSsn * 0.124m,
                taxableSsTipsAmounts = paycheck.Taxable.Tips * 0.124m,
                taxableMedicareWages = paycheck.Taxable.Total,
                taxableMedicareWagesAmounts = paycheck.Taxable.Total * 0.029m,
                medicarePlus = paycheck.Deductions.MedicarePlus,
                medicarePlusAmounts = paycheck.Deductions.MedicarePlus * 0.009m;

                // Paychecks are placed by month offset and zero-based day: with a quarter starting
                // April 1, a May 15 paycheck adds to Months[1] at index 14. Amounts stay unrounded
                // here.
                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableSsnWagesAmounts[paycheck.PayDate.Day - 1] += taxableWagesSsn;
                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableSsnWagesAmountsPercent[paycheck.PayDate.Day - 1] += taxableSsnWagesAmounts;

                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableSSTipsAmounts[paycheck.PayDate.Day - 1] += paycheck.Taxable.Tips;
                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableSSTipsAmountsPercent[paycheck.PayDate.Day - 1] += taxableSsTipsAmounts;

                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableMedicareWagesTipsAmounts[paycheck.PayDate.Day - 1] += taxableMedicareWages;
                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableMedicareWagesTipsAmountsPercent[paycheck.PayDate.Day - 1] += taxableMedicareWagesAmounts;

                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesTipsAmounts[paycheck.PayDate.Day - 1] += medicarePlus;
                irs941.Months[paycheck.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesTipsAmountsPercent[paycheck.PayDate.Day - 1] += medicarePlusAmounts;

                // The day's total tax is the sum of the four computed tax amounts.
                irs941.Months[paycheck.PayDate.Month - from.Month].TotalPercent[paycheck.PayDate.Day - 1] +=
                    taxableSsnWagesAmounts + taxableSsTipsAmounts + taxableMedicareWagesAmounts + medicarePlusAmounts;
            }
            foreach (var month in irs941.Months) {
                int day = 0;
                foreach (var total in month.TotalPercent) {
                    // Only the daily total tax is rounded here; the other arrays are rounded when
                    // ReturnPart1 sums them.
                    month.TotalPercent[day] = total.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    day++;
                }
                // Month totals are sums of rounded days, so they can differ slightly from rounding
                // the month's unrounded sum.
                month.Total = month.TotalPercent.Sum(a => a);
                irs941.MonthTotal += month.Total;
            }
            return irs941;
        }
    }
}
