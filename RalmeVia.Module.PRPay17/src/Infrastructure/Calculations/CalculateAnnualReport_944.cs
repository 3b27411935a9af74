/*
 * Computes the figures for a company's annual employer tax return. Part 1 totals Social Security,
 * Medicare and Additional Medicare tax and derives the balance due or overpayment, and Part 2
 * splits the recomputed liability by month. ReturnPart1 and ReturnPart2 load the application
 * settings, the company and the year's payrolls of its non-agricultural employees through
 * simplyCQRS.Bus. They map the payrolls to PayrollCalculationModel and pass them to the static
 * calculators. GetNewIRS944Calculation runs the payrolls first through GetMedicarePlusExcessOver
 * and then GetTaxableSocialSecurityWages, which both rewrite fields on the payroll items in place,
 * and buckets the results by pay month. CalculatePart1 writes its results back into model.Part1,
 * and CalculatePart2 reads model.Part1 for its 2,500 threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    public class CalculateAnnualReport_944
    {
        /// <summary>
        /// Loads everything Part 1 needs and delegates the work; the year is model.Year when
        /// positive, else app.Year parsed as an integer, which throws if that text is not a number.
        /// </summary>
        public IRS944Part1 ReturnPart1(IRS944Model model)
        {
            var app = simplyCQRS.Bus.Query<Data.Entities.Application>(new CQRS.Queries.ApplicationQuery());
            var year = model.Year > 0 ? model.Year : int.Parse(app.Year);
            // Inactive employees are included so their payrolls for the year still count, while
            // agricultural employees are dropped before the payroll query and never reach the
            // totals.
            IList<Employee> employees = simplyCQRS.Bus.Query<CQRS.Queries.EmployeesAllFromCompanyIdQueryResult>(new CQRS.Queries.EmployeesAllFromCompanyIdQuery() { CompanyId = model.CompanyId, IncludeInactives = true }).Employees;
            var empIds = employees.Where(e => e.IsAgricultural == false).Select(a => a.Id).Distinct().ToList();

            // Pay dates span January 1 to December 31 of the chosen year; GetNewIRS944Calculation
            // depends on this range because it filters only the lower bound.
            var payrolls = simplyCQRS.Bus.Query<CQRS.Queries.PayrollsByEmployeesIdByPayDateFromToQueryResult>(new CQRS.Queries.PayrollsByEmployeesIdByPayDateFromToQuery() { CompanyId = model.CompanyId, EmployeesId = empIds, Year = year, PayDateFrom = new DateTime(year, 1, 1), PayDateTo = new DateTime(year, 12, 31) });

            var company = simplyCQRS.Bus.Query<Data.Entities.Company>(new CQRS.Queries.CompanyQuery() { CompanyId = model.CompanyId });

            // The mapped result is a List, so the in-place edits made by the calculators stay on
            // the same items each time it is enumerated again.
            return CalculatePart1(AutoMapper.Mapper.Map<List<PayrollCalculationModel>>(payrolls.Payrolls.ToList()), company, app, model);
        }

        #region TOTAL

        /// <summary>
        /// Fills Part 1 either from recomputed payroll figures or from the wage amounts already on
        /// model.Part1, then derives the totals, balance due and overpayment. Every computed value
        /// is written into model.Part1 as well as into the returned object, and outside the
        /// no-wages case model.Part1 must be non-null.
        /// </summary>
        public static IRS944Part1 CalculatePart1(IEnumerable<PayrollCalculationModel> payrolls, Company company,
                                                 Data.Entities.Application app, IRS944Model model)
        {
            // With the no-wages flag set, no tax is computed: the result keeps the entered
            // adjustments, totals and deposits, and Overpayment is deposits minus adjustments, so
            // deposits of 500 and adjustments of 120 give 380.
            if (model.Part1 != null && model.Part1.NoWagesTipsOrOtherPayments)
            {
                return new IRS944Part1
                    {
                        NoWagesTipsOrOtherPayments = true,
                        CurrentYearsAdjustments = model.Part1?.CurrentYearsAdjustments ?? 0,
                        TotalTaxesAfterAdjustments = model.Part1?.TotalTaxesAfterAdjustments ?? 0,
                        TotalTaxesAfterAdjustmentsAndCredits = model.Part1?.TotalTaxesAfterAdjustmentsAndCredits ?? 0,
                        TotalDepositsForThisYear = model.Part1?.TotalDepositsForThisYear ?? 0,
                        ApplyToNextReturnOrReimburse = model.Part1 == null ? string.Empty : model.Part1.ApplyToNextReturnOrReimburse,
                        Overpayment = model.Part1 == null ? 0 : model.Part1.TotalDepositsForThisYear - model.Part1.CurrentYearsAdjustments,
                    };
            }

            // RecalculatePart1 chooses payroll data over the entered amounts; otherwise the
            // entered taxable amounts are kept and only their taxes are recomputed.
            if (model.RecalculatePart1)
            {
                var returnValue944 = GetNewIRS944Calculation(payrolls, app, company.Id, model.Year > 0 ? model.Year : int.Parse(app.Year));
                // Taxable wages are summed without rounding, while each other field here sums the
                // unrounded monthly amounts and then rounds once with RoundEven to
                // app.SystemSetup.NumberRoundDecimals.
                model.Part1.TaxableSocialSecurityWages = returnValue944.Months.Sum(x => x.TaxableSsnWagesAmounts);
                model.Part1.TaxableSocialSecurityWagesTotal = returnValue944.Months.Sum(x => x.TaxableSsnWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableSocialSecurityTips = returnValue944.Months.Sum(x => x.TaxableSSTipsAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableSocialSecurityTipsTotal = returnValue944.Months.Sum(x => x.TaxableSSTipsAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableMedicareWagesTips = returnValue944.Months.Sum(x => x.TaxableMedicareWagesTipsAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableMedicareWagesTipsTotal = returnValue944.Months.Sum(x => x.TaxableMedicareWagesTipsAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableAdditionalMedicareWagesTips = returnValue944.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableAdditionalMedicareWagesTipsTotal = returnValue944.Months.Sum(x => x.TaxableAdditionalMedicareWagesTipsAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
            }
            else
            {
                // Rates on the entered amounts are 12.4% Social Security on wages and tips, 2.9%
                // Medicare and 0.9% Additional Medicare, each rounded to 2 places; for example,
                // 10,000 of wages gives 1,240.00.
                model.Part1.TaxableSocialSecurityWagesTotal = (model.Part1.TaxableSocialSecurityWages * 0.124M).RoundAway(2);
                model.Part1.TaxableSocialSecurityTipsTotal = (model.Part1.TaxableSocialSecurityTips * 0.124M).RoundAway(2);
                model.Part1.TaxableMedicareWagesTipsTotal = (model.Part1.TaxableMedicareWagesTips * 0.029M).RoundAway(2);
                model.Part1.TaxableAdditionalMedicareWagesTipsTotal = (model.Part1.TaxableAdditionalMedicareWagesTips * 0.009M).RoundAway(2);
            }

            model.Part1.TotalSocialSecurityAndMedicare = model.Part1.TaxableSocialSecurityWagesTotal +
                                                         model.Part1.TaxableSocialSecurityTipsTotal +
                                                         model.Part1.TaxableMedicareWagesTipsTotal +
                                                         model.Part1.TaxableAdditionalMedicareWagesTipsTotal;

            // No adjustments are applied before this step, so taxes before adjustments equal the
            // Social Security and Medicare total.
            model.Part1.TotalTaxesBeforeAdjustments = model.Part1.TotalSocialSecurityAndMedicare;
            // CurrentYearsAdjustments is added with its sign, so a negative value lowers the
            // total.
            model.Part1.TotalTaxesAfterAdjustments = (model.Part1.TotalTaxesBeforeAdjustments +
                                                      model.Part1.CurrentYearsAdjustments).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // The small business credit is subtracted from the taxes after adjustments; with no
            // credit the value passes through unchanged.
            model.Part1.TotalTaxesAfterAdjustmentsAndCredits = model.Part1.QualifiedSmallBusinessTaxCredit == 0
                                                                   ? model.Part1.TotalTaxesAfterAdjustments
                                                                   : model.Part1.TotalTaxesAfterAdjustments - model.Part1.QualifiedSmallBusinessTaxCredit;

            // At most one of BalanceDue and Overpayment is non-zero, and both are 0 when taxes
            // equal deposits; taxes of 1,500 and deposits of 1,200 give a balance due of 300 and
            // an overpayment of 0.
            model.Part1.BalanceDue = model.Part1.TotalTaxesAfterAdjustmentsAndCredits > model.Part1.TotalDepositsForThisYear
                                         ? (model.Part1.TotalTaxesAfterAdjustmentsAndCredits - model.Part1.TotalDepositsForThisYear).RoundAway(2)
                                         : 0;
            model.Part1.Overpayment = model.Part1.TotalDepositsForThisYear > model.Part1.TotalTaxesAfterAdjustmentsAndCredits
                                          ? (model.Part1.TotalDepositsForThisYear - model.Part1.TotalTaxesAfterAdjustmentsAndCredits).RoundAway(2)
                                          : 0;

            // The returned copy reports NoWagesTipsOrOtherPayments as false, since the no-wages
            // case has already returned above.
            return new IRS944Part1
            {
                TaxableSocialSecurityWages = model.Part1.TaxableSocialSecurityWages,
                TaxableSocialSecurityWagesTotal = model.Part1.TaxableSocialSecurityWagesTotal,
                TaxableSocialSecurityTips = model.Part1.TaxableSocialSecurityTips,
                TaxableSocialSecurityTipsTotal = model.Part1.TaxableSocialSecurityTipsTotal,
                TaxableMedicareWagesTips = model.Part1.TaxableMedicareWagesTips,
                TaxableMedicareWagesTipsTotal = model.Part1.TaxableMedicareWagesTipsTotal,
                TaxableAdditionalMedicareWagesTips = model.Part1.TaxableAdditionalMedicareWagesTips,
                TaxableAdditionalMedicareWagesTipsTotal = model.Part1.TaxableAdditionalMedicareWagesTipsTotal,
                TotalSocialSecurityAndMedicare = model.Part1.TotalSocialSecurityAndMedicare,
                TotalTaxesBeforeAdjustments = model.Part1.TotalTaxesBeforeAdjustments,
                TotalTaxesAfterAdjustments = model.Part1.TotalTaxesAfterAdjustments,
                CurrentYearsAdjustments = model.Part1.CurrentYearsAdjustments,
                BalanceDue = model.Part1.BalanceDue,
                Overpayment = model.Part1.Overpayment,
                QualifiedSmallBusinessTaxCredit = model.Part1.QualifiedSmallBusinessTaxCredit,
                TotalTaxesAfterAdjustmentsAndCredits = model.Part1.TotalTaxesAfterAdjustmentsAndCredits,
                TotalDepositsForThisYear = model.Part1.TotalDepositsForThisYear,
                ApplyToNextReturnOrReimburse = model.Part1.ApplyToNextReturnOrReimburse,
                NoWagesTipsOrOtherPayments = false
            };
        }

        /// <summary>
        /// Builds Part 2 from a fresh monthly recomputation of the payrolls, whether or not Part 1
        /// was recalculated. The threshold test reads model.Part1 as it stands, so it reflects
        /// recomputed figures only if CalculatePart1 already ran on the same model, and it throws
        /// if model.Part1 is null.
        /// </summary>
        public static IRS944Part2 CalculatePart2(IEnumerable<PayrollCalculationModel> payrolls, Company company,
                                                 Data.Entities.Application app, IRS944Model model)
        {
            var returnValue = new IRS944Part2();
            var returnValue944 = GetNewIRS944Calculation(payrolls, app, company.Id, model.Year > 0 ? model.Year : int.Parse(app.Year));

            // Months index 0 is January through index 11 for December, matching the
            // month-minus-one indexing in GetNewIRS944Calculation.
            returnValue.January = returnValue944.Months[0].SumAllPercents();
            returnValue.February = returnValue944.Months[1].SumAllPercents();
            returnValue.March = returnValue944.Months[2].SumAllPercents();
            returnValue.April = returnValue944.Months[3].SumAllPercents();
            returnValue.May = returnValue944.Months[4].SumAllPercents();
            returnValue.June = returnValue944.Months[5].SumAllPercents();
            returnValue.July = returnValue944.Months[6].SumAllPercents();
            returnValue.August = returnValue944.Months[7].SumAllPercents();
            returnValue.September = returnValue944.Months[8].SumAllPercents();
            returnValue.October = returnValue944.Months[9].SumAllPercents();
            returnValue.November = returnValue944.Months[10].SumAllPercents();
            returnValue.December = returnValue944.Months[11].SumAllPercents();
            // Total sums the same twelve SumAllPercents values, not the rounded MonthTotal.
            returnValue.Total = returnValue944.Months.Sum(x => x.SumAllPercents());
            // The comparison is strict, so exactly 2,500 sets Is2500OrMore, and the two flags are
            // always opposite.
            returnValue.IsLessThan2500 = model.Part1.TotalTaxesAfterAdjustmentsAndCredits < 2500;
            returnValue.Is2500OrMore = !returnValue.IsLessThan2500;

            return returnValue;
        }

        /// <summary>
        /// Sets Deductions.MedicarePlus on each payroll to the part of that payroll's pay lying
        /// above MedicarePlusMinimumWageBase in the employee's running yearly total. Items are
        /// walked per employee in pay date order and changed in place, so the returned sequence
        /// carries the values only if enumerating payrolls yields the same instances each time, as
        /// a List does.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Data.Entities.Application app)
        {
            var empIds = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var medicarePlusMinimumWageBase = app.Payroll.Values.MedicarePlusMinimumWageBase;
            foreach (var emp in empIds)
            {
                var rollups = payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(a => a.PayDate);
                decimal accumulator = default(decimal);
                foreach (var item in rollups)
                {
                    // Clamping the running total back to the base before adding makes each excess
                    // that payroll's own pay above the base; with a base of 200,000, a running
                    // 205,000 and a next pay of 10,000, the total becomes 210,000 and the excess
                    // 10,000, not 15,000.
                    if (accumulator > medicarePlusMinimumWageBase)
                    {
                        accumulator = medicarePlusMinimumWageBase;
                    }

                    accumulator += item.SumTaxableWithExemptSalary();
                    // Below the base the excess is 0; a running 190,000 plus a pay of 15,000 gives
                    // 205,000 and an excess of 5,000.
                    var excess = accumulator > medicarePlusMinimumWageBase ? accumulator - medicarePlusMinimumWageBase : 0;
                    item.Deductions.MedicarePlus = excess;
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Caps each employee's Social Security wages and tips at SSMaximumBaseWage by walking
        /// their payrolls in pay date order with a counter of the room left, rewriting the Taxable
        /// fields in place. The same rule on enumeration as in GetMedicarePlusExcessOver applies.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Data.Entities.Application app)
        {
            var empIds = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var socialSecurityMaxBase = (decimal)app.Payroll.Values.SSMaximumBaseWage;
            foreach (var emp in empIds)
            {
                var rollups = payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(d => d.PayDate);
                var socialSecurityMaxAccumulator = socialSecurityMaxBase;
                foreach (var item in rollups)
                {
                    // The wage sum leaves out tips; the second sum, from
                    // SumTaxableWithExemptSalary, is what the room shrinks by when a payroll fits
                    // entirely.
                    var sumItemTaxableWagesToMaximunCalculation = item.Taxable.Wages + item.Taxable.Commissions + item.Taxable.Allowances + item.Taxable.Other + item.Informational.Law324;
                    var sumItemTaxableToMaximunCalculation = item.SumTaxableWithExemptSalary();

                    // Taxable.Total is captured before any field is zeroed, so it keeps the
                    // uncapped amount that GetNewIRS944Calculation later taxes for Medicare.
                    item.Taxable.Total = item.SumTaxableWithExemptSalary();
                    // Wages alone fill the remaining room, so the payroll becomes that room as
                    // Wages with everything else zeroed. Once the room is 0, each later payroll
                    // with non-negative wages lands here and is zeroed.
                    if (sumItemTaxableWagesToMaximunCalculation >= socialSecurityMaxAccumulator)
                    {
                        item.Taxable.Wages = socialSecurityMaxAccumulator;
                        item.Taxable.Commissions = 0;
                        item.Taxable.Allowances = 0;
                        item.Taxable.Tips = 0;
                        item.Taxable.Other = 0;
                        item.Informational.Law324 = 0;
                        socialSecurityMaxAccumulator = 0;
                    }
                    else if (sumItemTaxableToMaximunCalculation >= socialSecurityMaxAccumulator)
                    {
                        // Wages fit but the full sum does not, so all wage parts are folded into
                        // Wages and Tips takes the room left; with room of 5,000, wages of 3,000
                        // and a full sum of 7,000, this gives Wages 3,000 and Tips 2,000.
                        item.Taxable.Wages = sumItemTaxableWagesToMaximunCalculation;
                        item.Taxable.Commissions = 0;
                        item.Taxable.Allowances = 0;
                        item.Taxable.Other = 0;
                        item.Informational.Law324 = 0;
                        item.Taxable.Tips = socialSecurityMaxAccumulator - sumItemTaxableWagesToMaximunCalculation;
                        socialSecurityMaxAccumulator = 0;
                    }
                    else
                    {
                        // The whole payroll fits, so the room shrinks by its full sum and its
                        // fields stay as they are.
                        socialSecurityMaxAccumulator -= sumItemTaxableToMaximunCalculation;
                    }
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Runs the Additional Medicare step, then the Social Security cap, and adds each payroll's
        /// taxable amounts and taxes into the bucket for its pay month. The Medicare excess is
        /// measured before the cap step rewrites the Taxable fields.
        /// </summary>
        public static IRS944CalculationModel GetNewIRS944Calculation(IEnumerable<PayrollCalculationModel> payrolls, Data.Entities.Application app, string companyId, int year)
        {
            var from = new DateTime(year, 1, 1);
            var returnValue = IRS944CalculationModel.Initialize(from);
            // The PayDate filter runs after both steps, so payrolls dated before January 1 still
            // use up the caps and the Medicare base without being reported; there is no upper date
            // bound here.
            foreach (var payroll in GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app).Where(x => x.PayDate >= from))
            {
                // Social Security is 12.4% of the capped wages and tips, Medicare 2.9% of the
                // uncapped Taxable.Total, and 0.9% of the excess; wages of 2,000 with no tips or
                // excess add 248 plus 58, so 306, to the month's Total.
                var item = new
                    {
                        SocialSecurity = payroll.Taxable.Wages + payroll.Taxable.Commissions +
                                             payroll.Taxable.Allowances +
                                             payroll.Taxable.Other +
                                             payroll.Informational.Law324,
                        SocialSecurityPercent = (payroll.Taxable.Wages + payroll.Taxable.Commissions +
                                                     payroll.Taxable.Allowances +
                                                     payroll.Taxable.Other +
                                                     payroll.Informational.Law324) * 0.124M,
                        SocialSecurityTip = payroll.Taxable.Tips,
                        SocialSecurityTipPercent = payroll.Taxable.Tips * 0.124M,
                        MedicareEmployerPortion = payroll.Taxable.Total,
                        MedicareEmployerPortionPercent = payroll.Taxable.Total * 0.029M,
                        MedicarePlusAmount = payroll.Deductions.MedicarePlus,
                        MedicarePlusAmountPercent = payroll.Deductions.MedicarePlus * 0.009M,
                        PayDate = payroll.PayDate
                    };

                // The index is the pay month minus one, since from is in January, so a March pay
                // date lands in Months[2].
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableSsnWagesAmounts += item.SocialSecurity;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableSsnWagesAmountsPercent += item.SocialSecurityPercent;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableSSTipsAmounts += item.SocialSecurityTip;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableSSTipsAmountsPercent += item.SocialSecurityTipPercent;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableMedicareWagesTipsAmounts += item.MedicareEmployerPortion;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableMedicareWagesTipsAmountsPercent += item.MedicareEmployerPortionPercent;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableAdditionalMedicareWagesTipsAmounts += item.MedicarePlusAmount;
                returnValue.Months[(item.PayDate.Month - from.Month)].TaxableAdditionalMedicareWagesTipsAmountsPercent += item.MedicarePlusAmountPercent;
                returnValue.Months[(item.PayDate.Month - from.Month)].Total += item.SocialSecurityPercent + item.SocialSecurityTipPercent + item.MedicareEmployerPortionPercent + item.MedicarePlusAmountPercent;
            }

            foreach (var item in returnValue.Months)
            {
                // Each month is rounded before being added, so MonthTotal is a sum of rounded
                // months and can differ by cents from rounding the yearly sum once.
                item.Total = item.Total.RoundAway(app.SystemSetup.NumberRoundDecimals);
                // Part 2 reads SumAllPercents, not Total.
                returnValue.MonthTotal += item.Total;
            }

            return returnValue;
        }

        #endregion

        /// <summary>
        /// Loads the same company, application and payroll data as ReturnPart1, with the same year
        /// fallback and the same exclusion of agricultural employees, and computes Part 2 from it.
        /// </summary>
        public IRS944Part2 ReturnPart2(IRS944Model model)
        {
            var app = simplyCQRS.Bus.Query<Data.Entities.Application>(new CQRS.Queries.ApplicationQuery());
            var year = model.Year > 0 ? model.Year : int.Parse(app.Year);
            IList<Employee> employees = simplyCQRS.Bus.Query<CQRS.Queries.EmployeesAllFromCompanyIdQueryResult>(new CQRS.Queries.EmployeesAllFromCompanyIdQuery() { CompanyId = model.CompanyId, IncludeInactives = true }).Employees;
            var empIds = employees.Where(e => e.IsAgricultural == false).Select(a => a.Id).Distinct().ToList();

            var payrolls = simplyCQRS.Bus.Query<CQRS.Queries.PayrollsByEmployeesIdByPayDateFromToQueryResult>(new CQRS.Queries.PayrollsByEmployeesIdByPayDateFromToQuery() { CompanyId = model.CompanyId, EmployeesId = empIds, Year = year, PayDateFrom = new DateTime(year, 1, 1), PayDateTo = new DateTime(year, 12, 31) });

            var company = simplyCQRS.Bus.Query<Data.Entities.Company>(new CQRS.Queries.CompanyQuery() { CompanyId = model.CompanyId });

            // model.Part1 is used as supplied, because ReturnPart2 does not run CalculatePart1
            // first.
            return CalculatePart2(AutoMapper.Mapper.Map<List<PayrollCalculationModel>>(payrolls.Payrolls.ToList()), company, app, model);
        }
    }
}
