/*
 * Builds the quarterly IRS 941 Part 1 figures and the Schedule B daily liabilities from processed
 * payrolls. GetNewIRS941Calculation first passes the payrolls through GetMedicarePlusExcessOver
 * and then GetTaxableSocialSecurityWages. Both of these write into the payroll objects they are
 * given, setting the MedicarePlus deduction and capping the taxable amounts. It then buckets each
 * payroll in the quarter by month and day. ReturnPart1 and ReturnScheduleB both build on that
 * calculation, so the payroll objects are shared, changing state across calls.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Module.PRPay22.Models.Month;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Client.Linq;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// Holds no state of its own; everything these methods change lives on the payroll models
    /// passed in.
    /// </summary>
    public static class CalculateIRS941
    {
        /// <summary>
        /// Return's part 1 of IRS941 form
        /// </summary>
        /// <param name="payrolls">all employee processed payrolls</param>
        /// <param name="company"></param>
        /// <param name="app"></param>
        /// <param name="model">IRS941Model</param>
        /// <returns></returns>
        public static IRS941Part1 ReturnPart1(IEnumerable<PayrollCalculationModel> payrolls, Company company, Application app, IRS941Model model)
        {
            // With no Part1 on the model, a fresh model is used, so the figures start from that
            // model's own values.
            var part1 = model.Part1 ?? new IRS941Part1Model();
            // Element 0 is the quarter's start date; it limits the employee count to payrolls paid
            // on or after it.
            var from = DatesUtil.GetQuarterStartEndDates(model.Quarter, app.Year)[0];
            var decimals = app.SystemSetup.NumberRoundDecimals;

            //employees paid social security taxable wages during the quarter
            var employeeCount = payrolls
                .Where(p => p.Taxable != null && p.Taxable.Wages + p.Taxable.Commissions + p.Taxable.Allowances + p.Taxable.Other > 0 && p.PayDate >= from)
                .Select(x => x.EmployeeId)
                .Distinct()
                .ToList()
                .Count;

            //monthly liabilities
            var firstMonth = part1.FirstMonthLiability;
            // The monthly liabilities keep the entered values unless ForceRecalc replaces them
            // below.
            var secondMonth = part1.SecondMonthLiability;
            var thirdMonth = part1.ThirdMonthLiability;
            var totalLiability = firstMonth + secondMonth + thirdMonth;

            //Taxable Social Security wages mulitplied by 0.124
            var ssWages = part1.TaxableSocialSecurityWages;
            var ssWagesTotal = (ssWages * 0.124M).RoundEven(decimals);
            //Qualified sick leave wages mulitplied by 0.062
            var sickLeaveTotal = (part1.QualifiedSickLeaveWages * 0.062M).RoundEven(decimals);
            //Qualified family leave wages mulitplied by 0.062
            var familyLeave = part1.QualifiedFamilyLeaveWages;
            var familyLeaveTotal = (familyLeave * 0.062M).RoundEven(decimals);
            //Taxable Social Security tips mulitplied by 0.124
            var ssTips = part1.TaxableSocialSecurityTips;
            var ssTipsTotal = (ssTips * 0.124M).RoundEven(decimals);
            //Taxable wages and tips subject to Medicare tax mulitplied by 0.029
            var medicare = part1.TaxableMedicareWagesTips;
            var medicareTotal = (medicare * 0.029M).RoundEven(decimals);
            //Taxable wages and tips subject to Additional Medicare tax mulitplied by 0.009
            var additionalMedicare = part1.TaxableAdditionalMedicareWagesTips;
            var additionalMedicareTotal = (additionalMedicare * 0.009M).RoundEven(decimals);

            // One calculation of the quarter serves both recalculations: it caps the payrolls in
            // place, so a second one would take the Medicare wages from the capped amounts.
            var calculation = part1.ForceRecalcPart1 || part1.ForceRecalc ? GetNewIRS941Calculation(payrolls, app, company.Id, model.Quarter) : null;

            // ForceRecalcPart1 replaces the entered wage amounts with sums of the computed daily
            // arrays. It also zeroes the adjustments and credits below, so the later lines read
            // zeros.
            if (part1.ForceRecalcPart1)
            {
                // The wage amount is not rounded, unlike the other sums here. Each percent sum
                // adds the unrounded daily amounts and is rounded once at the end.
                ssWages = calculation.Months.Sum(x => x.TaxableSsnWagesAmounts.Sum());
                ssWagesTotal = calculation.Months.Sum(x => x.TaxableSsnWagesAmountsPercent.Sum()).RoundEven(decimals);
                ssTips = calculation.Months.Sum(x => x.TaxableSSTipsAmounts.Sum()).RoundEven(decimals);
                ssTipsTotal = calculation.Months.Sum(x => x.TaxableSSTipsAmountsPercent.Sum()).RoundEven(decimals);
                medicare = calculation.Months.Sum(x => x.TaxableMedicareWagesTipsAmounts.Sum()).RoundEven(decimals);
                medicareTotal = calculation.Months.Sum(x => x.TaxableMedicareWagesTipsAmountsPercent.Sum()).RoundEven(decimals);
                additionalMedicare = calculation.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmounts.Sum()).RoundEven(decimals);
                additionalMedicareTotal = calculation.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmountsPercent.Sum()).RoundEven(decimals);

                part1.TaxDueOnUnreportedTips = 0;
                part1.AdjusmentForFractionsOfCents = 0;
                part1.AdjusmentForSickPay = 0;
                part1.AdjusmentForTipsAndGroupTermLifeInsurance = 0;
                part1.Line13A = 0;
                sickLeaveTotal = 0;
                familyLeaveTotal = 0;
                part1.QualifiedSickLeaveWages = 0;
                part1.QualifiedSickLeaveWagesTotal = 0;
                part1.QualifiedFamilyLeaveWages = 0;
                part1.QualifiedFamilyLeaveWagesTotal = 0;
                part1.Line11A = 0;
                part1.Line11B = 0;
                part1.Line11C = 0;
                part1.Line13B = 0;
                part1.Line13C = 0;
                part1.Line13D = 0;
                part1.Line13H = 0;
            }

            // Independent of ForceRecalcPart1; both read the same calculation.
            if (part1.ForceRecalc)
            {
                // Reads months by position 0 to 2, one per month of the quarter. Each Total is the
                // sum of that month's daily liabilities, each day already rounded.
                firstMonth = calculation.Months[0].Total;
                secondMonth = calculation.Months[1].Total;
                thirdMonth = calculation.Months[2].Total;
                totalLiability = firstMonth + secondMonth + thirdMonth;
            }

            //sum of the social security and medicare amounts
            var totalSocialSecurityAndMedicare = ssWagesTotal + sickLeaveTotal + familyLeaveTotal + ssTipsTotal + medicareTotal + additionalMedicareTotal;

            // TaxDueOnUnreportedTips is 0 here whenever ForceRecalcPart1 ran.
            var totalTaxesBeforeAdjustments = totalSocialSecurityAndMedicare + part1.TaxDueOnUnreportedTips;

            //Calculate line 10
            var line10 = (totalTaxesBeforeAdjustments + part1.AdjusmentForFractionsOfCents + part1.AdjusmentForSickPay + part1.AdjusmentForTipsAndGroupTermLifeInsurance).RoundAway(2);
            // Line13A is zeroed by ForceRecalcPart1 but the COBRA amount is not, so the credits
            // can stay above zero after a recalculation.
            var sumLines11And12a = part1.Line13A + part1.COBRAPremiumAssistancePayments;
            var line12 = line10 - part1.Line11A;
            // Balance due and overpayment are mutually exclusive; when line 12 equals the credits
            // both are 0. Example: line 12 of 1,000 with 1,200 in credits gives overpayment 200
            // and balance due 0.
            var balanceDue = line12 > sumLines11And12a ? (line12 - sumLines11And12a).RoundAway(decimals) : 0;
            var overpayment = sumLines11And12a > line12 ? (sumLines11And12a - line12).RoundAway(decimals) : 0;

            // A new object is returned; any property not set here, such as the zeroed credit
            // lines, keeps the type's default rather than the value from part1.
            return new IRS941Part1
            {
                NumberOfEmployeesInThePaidPeriod = employeeCount,
                TaxableSocialSecurityWages = ssWages,
                TaxableSocialSecurityWagesTotal = ssWagesTotal,
                TaxableSocialSecurityTips = ssTips,
                TaxableSocialSecurityTipsTotal = ssTipsTotal,
                TaxableMedicareWagesTips = medicare,
                TaxableMedicareWagesTipsTotal = medicareTotal,
                TaxableAdditionalMedicareWagesTips = additionalMedicare,
                TaxableAdditionalMedicareWagesTipsTotal = additionalMedicareTotal,
                TotalSocialSecurityAndMedicare = totalSocialSecurityAndMedicare,
                TotalTaxesBeforeAdjustments = totalTaxesBeforeAdjustments,
                Line10 = line10,
                SumLines11And12a = sumLines11And12a,
                BalanceDue = balanceDue,
                Overpayment = overpayment,
                FirstMonthLiability = firstMonth,
                SecondMonthLiability = secondMonth,
                ThirdMonthLiability = thirdMonth,
                TotalLiability = totalLiability,
                AdjusmentForFractionsOfCents = part1.AdjusmentForFractionsOfCents,
                Line12 = line12,
                QualifiedSickLeaveWages = part1.QualifiedSickLeaveWages,
                QualifiedSickLeaveWagesTotal = sickLeaveTotal,
                QualifiedFamilyLeaveWages = familyLeave,
                QualifiedFamilyLeaveWagesTotal = familyLeaveTotal
            };
        }

        /// <summary>
        /// Given the payrolls for a quarter returns all monthly calcs into a presentable data model
        /// </summary>
        /// <param name="payrolls"></param>
        /// <param name="app"></param>
        /// <param name="companyId"></param>
        /// <param name="quarter"></param>
        /// <returns></returns>
        public static IRS941ScheduleB ReturnScheduleB(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int quarter)
        {
            // The empty Schedule B is laid out from the quarter's start date, the same date the
            // calculation uses.
            var result = IRS941ScheduleB.Initialize(DatesUtil.GetQuarterStartEndDates(quarter, app.Year)[0]);
            // This runs the capping again on the same payroll objects. Calling it after
            // ReturnPart1 has recalculated works on payrolls that are already capped.
            var calculations = GetNewIRS941Calculation(payrolls, app, companyId, quarter);

            // Months of the result and the calculation are paired by position.
            var i = 0;
            foreach (var month in calculations.Months)
            {
                // Assigns the reference to the calculation's daily array, not a copy, so both
                // objects share one set of daily amounts.
                result.Months[i].Amounts = month.TotalPercent;
                result.Months[i].Total = month.TotalPercent.Sum(a => a);
                i++;
            }

            // Adds up the same rounded daily amounts, so this matches the sum of the month totals
            // set above.
            result.MonthTotal = calculations.Months.Sum(t => t.TotalPercent.Sum(s => s));

            return result;
        }

        /// <summary>
        /// Sets on each payroll the wages in excess of the Additional Medicare wage base, accumulated per employee by pay date
        /// </summary>
        /// <param name="payrolls"></param>
        /// <param name="app"></param>
        /// <returns></returns>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            // Employees are found across all the given payrolls, not only those in the quarter.
            var employees = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var wageBase = app.Payroll.Values.MedicarePlusMinimumWageBase;

            foreach (var emp in employees)
            {
                // Ordering by pay date makes the running total follow the order of payment.
                var employeePayrolls = payrolls.Where(x => x.EmployeeId.In(new[] { emp })).OrderBy(a => a.PayDate);
                decimal accumulated = 0;

                foreach (var payroll in employeePayrolls)
                {
                    // Pulling the running total back to the base leaves only this payroll's own
                    // amount counted as excess. Example with a base of 200,000 and payrolls of
                    // 150,000, 60,000 and 10,000: the excess is 0, then 10,000, then 10,000 again
                    // (200,000 + 10,000), not 20,000.
                    if (accumulated > wageBase)
                    {
                        accumulated = wageBase;
                    }

                    // The whole taxable sum of the payroll counts toward the base.
                    accumulated += payroll.Taxable.Sum();
                    var excess = accumulated > wageBase ? accumulated - wageBase : 0;
                    // Written onto the payroll; GetNewIRS941Calculation reads it as the Additional
                    // Medicare wages.
                    payroll.Deductions.MedicarePlus = excess;
                }
            }

            return payrolls;
        }

        /// <summary>
        /// Limits each employee's social security taxable amounts to the maximum base wage, accumulated by pay date
        /// </summary>
        /// <param name="payrolls"></param>
        /// <param name="app"></param>
        /// <returns></returns>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            // Each employee starts with the full base wage left and uses it up by pay date.
            var employees = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var maximumBaseWage = (decimal)app.Payroll.Values.SSMaximumBaseWage;

            foreach (var emp in employees)
            {
                var employeePayrolls = payrolls.Where(x => x.EmployeeId.In(new[] { emp })).OrderBy(d => d.PayDate);
                var remaining = maximumBaseWage;

                foreach (var payroll in employeePayrolls)
                {
                    var wages = payroll.Taxable.Wages + payroll.Taxable.Commissions + payroll.Taxable.Allowances + payroll.Taxable.Other;
                    var total = payroll.Taxable.Sum();
                    // Total keeps the sum before capping. GetNewIRS941Calculation uses it as the
                    // Medicare wages, so Medicare is never capped here.
                    payroll.Taxable.Total = payroll.Taxable.Sum();

                    // Wages alone use up what is left, so wages take the remainder and every other
                    // component is zeroed. Once remaining reaches 0, every later payroll of the
                    // employee lands here with all amounts zeroed.
                    if (wages >= remaining)
                    {
                        payroll.Taxable.Wages = remaining;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Informational.Law324 = 0;
                        remaining = 0;
                    }
                    else if (total >= remaining)
                    {
                        // Wages already include commissions, allowances and other, so zeroing
                        // those moves them into Wages without losing them. Example: remaining
                        // 5,000 with wages 3,000 and tips 4,000 gives wages 3,000, tips 2,000 and
                        // nothing left.
                        payroll.Taxable.Wages = wages;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Informational.Law324 = 0;
                        payroll.Taxable.Tips = remaining - wages;
                        remaining = 0;
                    }
                    else
                    {
                        // The whole amount fits, so it is left as is and the remaining base
                        // shrinks by the full total, tips included.
                        remaining -= total;
                    }
                }
            }

            return payrolls;
        }

        /// <summary>
        /// Calculates the daily amounts and monthly totals of a quarter from the given payrolls
        /// </summary>
        /// <param name="payrolls"></param>
        /// <param name="app"></param>
        /// <param name="companyId"></param>
        /// <param name="quarter"></param>
        /// <returns></returns>
        public static IRS941CalculationModel GetNewIRS941Calculation(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int quarter)
        {
            var from = DatesUtil.GetQuarterStartEndDates(quarter, app.Year)[0];
            var result = IRS941CalculationModel.Initialize(from);

            // The caps run over every payroll given before the quarter filter is applied. Earlier
            // payrolls in the year use up the wage bases, but only payrolls on or after the start
            // date are bucketed.
            var adjusted = GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app).Where(x => x.PayDate >= from);

            foreach (var payroll in adjusted)
            {
                var ssWages = payroll.Taxable.Wages + payroll.Taxable.Commissions + payroll.Taxable.Allowances + payroll.Taxable.Other;
                var ssWagesPercent = ssWages * 0.124M;
                var ssTipsPercent = payroll.Taxable.Tips * 0.124M;
                // This is the Total set before capping, so Medicare is taxed on the full taxable
                // sum.
                var medicare = payroll.Taxable.Total;
                var medicarePercent = payroll.Taxable.Total * 0.029M;
                var additionalMedicare = payroll.Deductions.MedicarePlus;
                var additionalMedicarePercent = payroll.Deductions.MedicarePlus * 0.009M;

                // The month index is the pay month minus the quarter's first month, and the day
                // index is zero-based. Example: a quarter starting in April with a May 15 payroll
                // gives Months[1], index 14.
                var month = result.Months[payroll.PayDate.Month - from.Month];
                var day = payroll.PayDate.Day - 1;

                month.TaxableSsnWagesAmounts[day] += ssWages;
                month.TaxableSsnWagesAmountsPercent[day] += ssWagesPercent;
                month.TaxableSSTipsAmounts[day] += payroll.Taxable.Tips;
                month.TaxableSSTipsAmountsPercent[day] += ssTipsPercent;
                month.TaxableMedicareWagesTipsAmounts[day] += medicare;
                month.TaxableMedicareWagesTipsAmountsPercent[day] += medicarePercent;
                month.TaxableAdditionalMedicareWagesTipsAmounts[day] += additionalMedicare;
                month.TaxableAdditionalMedicareWagesTipsAmountsPercent[day] += additionalMedicarePercent;
                // The daily liability is built from unrounded parts; it is rounded per day below.
                month.TotalPercent[day] += ssWagesPercent + ssTipsPercent + medicarePercent + additionalMedicarePercent;
            }

            foreach (var month in result.Months)
            {
                var index = 0;
                foreach (var amount in month.TotalPercent)
                {
                    // Each day is rounded with RoundAway before summing, so a month total is a sum
                    // of rounded days. The separate component arrays stay unrounded.
                    month.TotalPercent[index] = amount.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    index++;
                }

                month.Total = month.TotalPercent.Sum(a => a);
                // MonthTotal starts from whatever Initialize set and gains each month's total.
                result.MonthTotal += month.Total;
            }

            return result;
        }
    }
}
