/*
 * Computes the Part 1 and 2 figures of a quarterly withholding return from a year's payroll
 * records. ReturnPart1And2 maps the incoming model to an entity, takes the quarter's start date,
 * and picks the employees who had taxable non-tip pay from that date on. Only when ForceRecalc is
 * set does it call the helper methods to refill the employee count, wage and tip totals,
 * withholding and the three monthly liabilities. The liability, tax-paid and difference totals,
 * plus the balance due and overpayment, are recomputed on every call from whatever values the part
 * then holds. Each helper loops per employee and sums one payroll field, and the monthly helpers
 * slice by whole-month offsets from the quarter start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Hacienda499R;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public static class CalculateHacienda499R1B
    {
        public static Hacienda499R1BPart1_2 ReturnPart1And2(List<Payroll> payrollFromBeginningOfYear, Application app,
                                                            Hacienda499R1BModel model)
        {
            // Only the first element, the quarter's start date, is used. Records are kept from
            // that date onward, so the list passed in sets the upper limit.
            var qtrStartEndDate = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year);
            var from = qtrStartEndDate[0];

            // The mapped entity can arrive with Part1and2 null, which is why the null-coalescing
            // assignment below is needed before any field is touched.
            var hac = Mapper.Map<Hacienda499R1BModel, Hacienda499R1B>(model);
 
            // An employee counts only when the Taxable total less tips is above zero. For example,
            // Taxable summing to 500 with 500 in tips gives 0 and is excluded, and a null Taxable
            // is also excluded. Distinct keeps an employee with several pay dates from being
            // counted or summed twice by the helpers.
            var employees = payrollFromBeginningOfYear.Where(p => p.Taxable != null && p.Taxable.Sum() - p.Taxable.Tips > 0
                && p.PayDate >= from).Select(x=>x.EmployeeId).Distinct().ToList();

            // This list still holds records of employees left out above. The helpers drop them by
            // matching only the ids in employees.
            var payrollFilteredByPeriod = payrollFromBeginningOfYear.Where(x => x.PayDate >= from).ToList();

            hac.Part1and2 = hac.Part1and2  ?? new Hacienda499R1BPart1_2();

            // Without ForceRecalc, the month liabilities and other figures mapped from the model
            // are kept as entered.
            if (model.Part1and2.ForceRecalc)
            {
                hac.Part1and2.NumberOfEmployeesInThePaidPeriod =
                    employees.Count();

                hac.Part1and2.TotalWagesAndCompensationSubjectToWithholding =
                    TotalWagesAndCompensationSubjectToWithholding(payrollFilteredByPeriod, employees, app).RoundAway(
                        app.SystemSetup.NumberRoundDecimals);

                hac.Part1and2.TotalTipsSubjectToWithholding =
                    TotalTipsSubjectToWithholding(payrollFilteredByPeriod, employees, app).RoundAway(
                        app.SystemSetup.NumberRoundDecimals);

                hac.Part1and2.TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc =
                    TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc(payrollFilteredByPeriod, employees, app)
                        .RoundAway(app.SystemSetup.NumberRoundDecimals);

                hac.Part1and2.FirstMonthLiability =
                    FirstMonthLiability(payrollFilteredByPeriod, employees, app, from).RoundAway(
                        app.SystemSetup.NumberRoundDecimals);

                hac.Part1and2.SecondMonthLiability =
                    SecondMonthLiability(payrollFilteredByPeriod, employees, app, from).RoundAway(
                        app.SystemSetup.NumberRoundDecimals);

                hac.Part1and2.ThirdMonthLiability =
                    ThirdMonthLiability(payrollFilteredByPeriod, employees, app, from).RoundAway(
                        app.SystemSetup.NumberRoundDecimals);
            }

            // The sum is recomputed even when ForceRecalc is off, so edits to individual months
            // always flow into the total.
            hac.Part1and2.TotalLiability =
              (hac.Part1and2.FirstMonthLiability +
              hac.Part1and2.SecondMonthLiability +
              hac.Part1and2.ThirdMonthLiability).RoundAway(app.SystemSetup.NumberRoundDecimals);

            hac.Part1and2.TotalTaxPaid = (hac.Part1and2.FirstMonthTaxPaid + hac.Part1and2.SecondMonthTaxPaid + hac.Part1and2.ThirdMonthTaxPaid).RoundAway(app.SystemSetup.NumberRoundDecimals);

            hac.Part1and2.TotalDifference = (hac.Part1and2.FirstMonthDifference + hac.Part1and2.SecondMonthDifference + hac.Part1and2.ThirdMonthDifference).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // Balance due and overpayment cannot both be nonzero, and when the two amounts are
            // equal both are 0. For example, 1200 withheld against 1000 deposited gives a balance
            // due of 200 and an overpayment of 0.
            if (hac.Part1and2.AdjustedTotalIncomeTaxWithheld > hac.Part1and2.TotalDepositForTheQuarter)
            {
                hac.Part1and2.BalanceDue =
                    (hac.Part1and2.AdjustedTotalIncomeTaxWithheld -
                    hac.Part1and2.TotalDepositForTheQuarter).RoundAway(app.SystemSetup.NumberRoundDecimals);
            }
            else
            {
                hac.Part1and2.BalanceDue = 0;
            }

            if (hac.Part1and2.TotalDepositForTheQuarter > hac.Part1and2.AdjustedTotalIncomeTaxWithheld)
            {
                hac.Part1and2.Overpayment =
                    (hac.Part1and2.TotalDepositForTheQuarter -
                     hac.Part1and2.AdjustedTotalIncomeTaxWithheld).RoundAway(app.SystemSetup.NumberRoundDecimals);
            }
            else
            {
                hac.Part1and2.Overpayment = 0;
            }
            return hac.Part1and2;
        }

        #region Part 1 & 2

        /// <summary>
        /// Totals, per employee in the given id list, of wages, allowances, commissions and other
        /// taxable pay less the CODA401K amount. Records with a null Taxable add nothing.
        /// </summary>
        public static decimal TotalWagesAndCompensationSubjectToWithholding(IEnumerable<Payroll> payrolls,
                            IEnumerable<string> employeesIds, Application app)
        {
            var list = payrolls.ToList();
            var finalResult = 0M;

            foreach (var employee in employeesIds)
            {
                var payrollPerEmpl = list.Where(x => x.EmployeeId.In(employee)).OrderBy(d => d.PayDate);

                var emplTemp = 0M;

                foreach (var payroll in payrollPerEmpl)
                {
                    // For example, wages 800, allowances 50, commissions 100, other 0 and CODA401K
                    // 30 add 920 for this record. Informational is read whenever Taxable is
                    // present.
                    emplTemp = emplTemp + ((payroll.Taxable != null)
                        ? (payroll.Taxable.Wages +
                        payroll.Taxable.Allowances +
                        payroll.Taxable.Commissions +
                        payroll.Taxable.Other - payroll.Informational.CODA401K)
                        : 0);
                }
                // Each employee's subtotal is added once per occurrence of the id, so repeated ids
                // would be summed again. ReturnPart1And2 passes distinct ids.
                finalResult = finalResult + emplTemp;
            }
            return finalResult;
        }

        /// <summary>
        /// Sums Taxable.Tips across the listed employees' records, with a null Taxable counting as
        /// 0.
        /// </summary>
        public static decimal TotalTipsSubjectToWithholding(IEnumerable<Payroll> payrolls,
                            IEnumerable<string> employeesIds, Application app)
        {
            var list = payrolls.ToList();

            var finalResult = 0M;

            foreach (var employee in employeesIds)
            {
                var payrollPerEmpl = list.Where(x => x.EmployeeId.In(employee)).OrderBy(d => d.PayDate);

                var emplTemp = 0M;

                foreach (var payroll in payrollPerEmpl)
                {
                    emplTemp = emplTemp + ((payroll.Taxable != null) ? payroll.Taxable.Tips : 0);
                }
                finalResult = finalResult + emplTemp;
            }
            return finalResult;
        }

        /// <summary>
        /// Sums Deductions.Withholding over every record passed in, with no month bounds. This is
        /// the quarter-wide counterpart of the three monthly methods, and a null Deductions adds 0.
        /// </summary>
        public static decimal TotalIncomeTaxWithheldFromWagesTipsPensionsAnnuitiesEtc(IEnumerable<Payroll> payrolls,
                     IEnumerable<string> employeesIds, Application app)
        {
            var list = payrolls.ToList();
            var finalResult = 0M;

            foreach (var employee in employeesIds)
            {
                var payrollPerEmpl = list.Where(x => x.EmployeeId.In(employee)).OrderBy(d => d.PayDate);

                var emplTemp = 0M;

                foreach (var payroll in payrollPerEmpl)
                {
                    emplTemp = emplTemp +
                               ((payroll.Deductions != null) ? payroll.Deductions.Withholding : 0);
                }
                finalResult = finalResult + emplTemp;
            }
            return finalResult;
        }

        /// <summary>
        /// The window has only an upper bound, PayDate before from plus one month. It relies on the
        /// caller having already dropped records dated before from.
        /// </summary>
        public static decimal FirstMonthLiability(IEnumerable<Payroll> payrolls,
                     IEnumerable<string> employeesIds, Application app, DateTime from)
        {
            var list = payrolls.ToList();
            var finalResult = 0M;

            foreach (var employee in employeesIds)
            {
                // AddMonths keeps month lengths right. A quarter starting on the first of a month
                // ends this window at the first of the next month.
                var payrollPerEmpl = list.Where(x => x.EmployeeId.In(employee) && x.PayDate < from.AddMonths(1)).OrderBy(d => d.PayDate);

                var emplTemp = 0M;

                foreach (var payroll in payrollPerEmpl)
                {
                    emplTemp = emplTemp +
                               ((payroll.Deductions != null) ? payroll.Deductions.Withholding : 0);
                }
                finalResult = finalResult + emplTemp;
            }
            return finalResult;
        }

        /// <summary>
        /// Withholding for records dated from from plus one month up to, but not including, from
        /// plus two months. The three windows therefore neither overlap nor leave gaps.
        /// </summary>
        public static decimal SecondMonthLiability(IEnumerable<Payroll> payrolls,
                     IEnumerable<string> employeesIds, Application app, DateTime from)
        {
            var list = payrolls.ToList();
            var finalResult = 0M;

            foreach (var employee in employeesIds)
            {
                var payrollPerEmpl = list.Where(x => x.EmployeeId.In(employee) && x.PayDate >= from.AddMonths(1) && x.PayDate < from.AddMonths(2)).OrderBy(d => d.PayDate);

                var emplTemp = 0M;

                foreach (var payroll in payrollPerEmpl)
                {
                    emplTemp = emplTemp +
                               ((payroll.Deductions != null) ? payroll.Deductions.Withholding : 0);
                }
                finalResult = finalResult + emplTemp;
            }
            return finalResult;
        }

        /// <summary>
        /// Withholding for records from from plus two months to before from plus three months.
        /// Records at or after from plus three months are left out here but still count in the
        /// quarter-wide withholding total.
        /// </summary>
        public static decimal ThirdMonthLiability(IEnumerable<Payroll> payrolls,
                    IEnumerable<string> employeesIds, Application app, DateTime from)
        {
            var list = payrolls.ToList();
            var finalResult = 0M;

            foreach (var employee in employeesIds)
            {
                var payrollPerEmpl = list.Where(x => x.EmployeeId.In(employee) && x.PayDate >= from.AddMonths(2) && x.PayDate < from.AddMonths(3)).OrderBy(d => d.PayDate);

                var emplTemp = 0M;

                foreach (var payroll in payrollPerEmpl)
                {
                    emplTemp = emplTemp +
                               ((payroll.Deductions != null) ? payroll.Deductions.Withholding : 0);
                }
                finalResult = finalResult + emplTemp;
            }
            return finalResult;
        }
        #endregion
    }
}
