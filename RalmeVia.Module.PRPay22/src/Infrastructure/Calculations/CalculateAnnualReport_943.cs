/*
 * Builds annual employment-tax return figures (IRS943Form) and a per-day liability schedule
 * (IRS943AForm) for a company's agricultural employees. ReturnForm and ReturnIRS943A load the
 * application settings, the company's agricultural employees (inactive ones included) and their
 * payrolls for one calendar year through Bus queries. They map the payrolls to
 * PayrollCalculationModel with AutoMapper. GetNewIRS943Calculation first runs
 * GetMedicarePlusExcessOver and then GetTaxableSocialSecurityWages, which both change the payroll
 * objects in place. It then adds each payroll's tax amounts into month and day buckets.
 * CalculateForm combines those buckets, or the amounts already entered on the form, with the
 * user-entered lines to produce totals, balance due and overpayment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.CQRS;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using RalmeVia.Module.PRPay22.Models.Month;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateAnnualReport_943
    {
        #region Return IRS943 From

        /// <summary>
        /// Instance entry point for the annual form; only the queries and the mapping happen here,
        /// and CalculateForm does the arithmetic.
        /// </summary>
        public IRS943Form ReturnForm(IRS943Model model)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            // A Year of 0 or less falls back to the application's year string, which must parse as
            // an integer or int.Parse throws.
            int year = model.Year > 0 ? model.Year : int.Parse(application.Year);

            IList<Employee> employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = model.CompanyId,
                IncludeInactives = true
            }).Employees;

            // Only agricultural employees' ids are passed to the payroll query, so other employees
            // never reach the totals or the employee count.
            var emps = employees.Where(e => e.IsAgricultural).Select(a => a.Id).Distinct().ToList();

            // The pay-date window is 1 January through 31 December of the chosen year, so every
            // payroll that comes back can land in one of the twelve month buckets.
            PayrollsByEmployeesIdByPayDateFromToQueryResult payrolls = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = model.CompanyId,
                EmployeesId = emps,
                Year = year,
                PayDateFrom = new DateTime(year, 1, 1),
                PayDateTo = new DateTime(year, 12, 31),
            });


            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = model.CompanyId });

            // The mapping needs an AutoMapper map from the queried payroll type to
            // PayrollCalculationModel.
            return CalculateForm(Mapper.Map<List<PayrollCalculationModel>>(payrolls.Payrolls.ToList()), company, application, model);
        }


        /// <summary>
        /// Fills model.Form in place and then copies it into a new IRS943Form, so the caller's
        /// model holds the computed lines afterwards. Monthly figures are rebuilt from payrolls
        /// only when RecalculateForm or RecalcTaxLiability is set. Otherwise an empty calculation
        /// model is used, and neither branch that reads its Months runs.
        /// </summary>
        public static IRS943Form CalculateForm(IEnumerable<PayrollCalculationModel> payrolls, Company company, Application app, IRS943Model model)
        {
            // This counts distinct employees with any payroll dated before 1 April of the
            // report year (the application year when model.Year is 0). An empty payroll
            // list gives 0.
            int employeesInThePaidPeriod =
                (from emp in
                    (from prl in payrolls
                     where prl.PayDate < new DateTime(model.Year > 0 ? model.Year : int.Parse(app.Year), 4, 1)
                     group prl by new { prl.EmployeeId })
                 select new List<string> { emp.Key.EmployeeId }).Count();

            MonthlyTaxLiability m = Mapper.Map<MonthlyTaxLiability>(model.Form.MonthlyTaxLiability);

            IRS943CalculationModel calculations = model.RecalculateForm || model.RecalcTaxLiability
                ? GetNewIRS943Calculation(payrolls, app, company.Id, model.Year > 0 ? model.Year : int.Parse(app.Year))
                : new IRS943CalculationModel();

            // Yields the recalculated twelve-month liability when RecalcTaxLiability is set,
            // otherwise the liability entered on the form, or an empty one when those entries sum
            // to zero or less.
            m = CalculateMonthlyTaxLiability(calculations, model);      

            // When recalculating, wages and taxes are summed from the monthly calculation, and
            // each month already carries unrounded percentage amounts. The else branch instead
            // recomputes the taxes from the wage figures entered on the form. Lines 3a and 3b
            // follow the entered lines 2a and 2b in both.
            if (model.RecalculateForm)
            {
                // The social security wage base is summed without rounding, while the tax total
                // below is rounded half-to-even to the configured number of decimals.
                model.Form.TaxableSocialSecurityWages = calculations.Months.Sum(x => x.TaxableSsnWagesAmounts);

                // Sums the unrounded 12.4% amounts and rounds once at the end. For example, twelve
                // month values of 0.004 sum to 0.048, which rounds to 0.05 at two decimals,
                // although rounding each month first would give 0.
                model.Form.TaxableSocialSecurityWagesTotal = calculations.Months
                    .Sum(x => x.TaxableSsnWagesAmountsPercent)
                    .RoundEven(app.SystemSetup.NumberRoundDecimals);


                model.Form.TaxableMedicareWages = calculations.Months.Sum(x => x.TaxableMedicareWagesAmounts)
                    .RoundEven(app.SystemSetup.NumberRoundDecimals);

                model.Form.TaxableMedicareWagesTotal = calculations.Months
                    .Sum(x => x.TaxableMedicareWagesAmountsPercent)
                    .RoundEven(app.SystemSetup.NumberRoundDecimals);

                model.Form.TaxableAdditionalMedicareWages = calculations.Months.Sum(x => x.TaxableAdditionalMedicareWagesAmounts)
                    .RoundEven(app.SystemSetup.NumberRoundDecimals);

                model.Form.TaxableAdditionalMedicareWagesTotal = calculations.Months
                    .Sum(x => x.TaxableAdditionalMedicareWagesAmountsPercent)
                    .RoundEven(app.SystemSetup.NumberRoundDecimals);

                model.Form.Line3A = (model.Form.Line2A * 0.062m).RoundAway();
                model.Form.Line3B = (model.Form.Line2B * 0.062m).RoundAway();

                // Adds the social security, Medicare and additional Medicare totals and both 6.2%
                // lines. Current-year adjustments are added afterwards.
                model.Form.TotalTaxesBeforeAdjustments = 
                    model.Form.TaxableSocialSecurityWagesTotal +
                    model.Form.Line3A + model.Form.Line3B + model.Form.TaxableMedicareWagesTotal +
                    model.Form.TaxableAdditionalMedicareWagesTotal;
            }
            else
            {
                // Taxes the entered wage figures at 12.4%, 2.9% and 0.9%. For example, wages of
                // 10,000 give 1,240, 290 and 90 respectively.
                model.Form.TaxableSocialSecurityWagesTotal =
                    (model.Form.TaxableSocialSecurityWages * 0.124m).RoundAway();

                model.Form.TaxableMedicareWagesTotal =
                    (model.Form.TaxableMedicareWages * 0.029m).RoundAway();

                model.Form.TaxableAdditionalMedicareWagesTotal =
                    (model.Form.TaxableAdditionalMedicareWages * 0.009m).RoundAway();

                model.Form.Line3A = (model.Form.Line2A * 0.062m).RoundAway();
                model.Form.Line3B = (model.Form.Line2B * 0.062m).RoundAway();


                model.Form.TotalTaxesBeforeAdjustments =
                    model.Form.TaxableSocialSecurityWagesTotal +
                    model.Form.Line3A + model.Form.Line3B + model.Form.TaxableMedicareWagesTotal +
                    model.Form.TaxableAdditionalMedicareWagesTotal;
            }

            // CurrentYearAdjustments is added as stored, so a negative entry lowers the total.
            model.Form.TotalTaxesAfterAdjustments = model.Form.TotalTaxesBeforeAdjustments + model.Form.CurrentYearAdjustments;

            model.Form.Line12G = model.Form.QualifiedSmallBusinessTaxCredit + model.Form.Line12B + model.Form.Line12C + model.Form.Line12D + model.Form.Line12E;
            model.Form.Line14H = model.Form.TotalDepositsForThisYear + model.Form.Line14D + model.Form.Line14E + model.Form.Line14F + model.Form.Line14G;

            // Credits cannot push the tax below zero. For example, a tax of 500 with credits of
            // 700 yields 0 rather than -200.
            model.Form.TotalTaxesAfterAdjustmentsAndCredits = model.Form.TotalTaxesAfterAdjustments - model.Form.Line12G < 0m
                ? 0m
                : model.Form.TotalTaxesAfterAdjustments - model.Form.Line12G;

            // Balance due and overpayment exclude each other. For example, a tax of 1,000 against
            // payments of 800 gives a balance of 200 and an overpayment of 0. Payments of 1,200
            // give a balance of 0 and an overpayment of 200. Equal amounts give 0 for both.
            model.Form.BalanceDue = model.Form.Line14H < model.Form.TotalTaxesAfterAdjustmentsAndCredits
                ? (model.Form.TotalTaxesAfterAdjustmentsAndCredits - model.Form.Line14H).RoundAway()
                : 0m;

            model.Form.Overpayment = model.Form.Line14H > model.Form.TotalTaxesAfterAdjustmentsAndCredits
                ? Math.Abs((model.Form.TotalTaxesAfterAdjustmentsAndCredits - model.Form.Line14H).RoundAway())
                : 0m;

            // Lines that this method does not compute, such as 12F, 14B, 14C, 14I and 18 through
            // 29, pass through unchanged from model.Form.
            return new IRS943Form
            {
                NumberOfEmployeesInThePaidPeriod = employeesInThePaidPeriod,
                TaxableSocialSecurityWages = model.Form.TaxableSocialSecurityWages,
                Line2A = model.Form.Line2A,
                Line2B = model.Form.Line2B,
                TaxableSocialSecurityWagesTotal = model.Form.TaxableSocialSecurityWagesTotal,
                Line3A = model.Form.Line3A,
                Line3B = model.Form.Line3B,
                TaxableMedicareWages = model.Form.TaxableMedicareWages,
                TaxableMedicareWagesTotal = model.Form.TaxableMedicareWagesTotal,
                TaxableAdditionalMedicareWages = model.Form.TaxableAdditionalMedicareWages,
                TaxableAdditionalMedicareWagesTotal = model.Form.TaxableAdditionalMedicareWagesTotal,
                TotalTaxesBeforeAdjustments = model.Form.TotalTaxesBeforeAdjustments,
                TotalTaxesAfterAdjustments = model.Form.TotalTaxesAfterAdjustments,
                QualifiedSmallBusinessTaxCredit = model.Form.QualifiedSmallBusinessTaxCredit,
                Line12B = model.Form.Line12B,
                Line12C = model.Form.Line12C,
                Line12D = model.Form.Line12D,
                Line12E = model.Form.Line12E,
                Line12F = model.Form.Line12F,
                Line12G = model.Form.Line12G,
                TotalTaxesAfterAdjustmentsAndCredits = model.Form.TotalTaxesAfterAdjustmentsAndCredits,
                CurrentYearAdjustments = model.Form.CurrentYearAdjustments,
                TotalDepositsForThisYear = model.Form.TotalDepositsForThisYear,
                Line14B = model.Form.Line14B,
                Line14C = model.Form.Line14C,
                Line14D = model.Form.Line14D,
                Line14E = model.Form.Line14E,
                Line14F = model.Form.Line14F,
                Line14G = model.Form.Line14G,
                Line14H = model.Form.Line14H,
                Line14I = model.Form.Line14I,
                BalanceDue = model.Form.BalanceDue,
                Overpayment = model.Form.Overpayment,
                Line18 = model.Form.Line18,
                Line19 = model.Form.Line19,
                Line20 = model.Form.Line20,
                Line21 = model.Form.Line21,
                Line22 = model.Form.Line22,
                Line23 = model.Form.Line23,
                Line24 = model.Form.Line24,
                Line25 = model.Form.Line25,
                Line26 = model.Form.Line26,
                Line27 = model.Form.Line27,
                Line28 = model.Form.Line28,
                Line29 = model.Form.Line29,
                ApplyToNextReturnOrReimburse = model.Form.ApplyToNextReturnOrReimburse,
                MonthlyTaxLiability = m ?? new MonthlyTaxLiability()
            };
        }

        #endregion

        #region Calc

        /// <summary>
        /// For each employee, walks that employee's payrolls in pay-date order and keeps a running
        /// wage sum. Each payroll's Deductions.MedicarePlus is set to the part of the running sum
        /// above the configured MedicarePlusMinimumWageBase. The payroll objects are changed in
        /// place, and the same sequence is returned.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var emps = payrolls.Select(e => e.EmployeeId).Distinct().ToList();

            decimal maxMedPlus = app.Payroll.Values.MedicarePlusMinimumWageBase;

            foreach (string emp in emps)
            {
                var query = payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(a => a.PayDate);

                decimal taxWagesSum = 0;

                foreach (PayrollCalculationModel payroll in query)
                {

                    // Clamping the running sum back to the base before adding makes each payroll's
                    // excess only its own share above the base. For example, with a base of
                    // 200,000, payrolls of 190,000, 20,000 and 5,000 get excesses of 0, 10,000 and
                    // 5,000. Without the clamp the third payroll would get 15,000.
                    if (taxWagesSum > maxMedPlus)
                    {
                        taxWagesSum = maxMedPlus;
                    }

                    // Uses the Taxable amounts plus Law324 as they stand on entry.
                    // GetNewIRS943Calculation runs this method before
                    // GetTaxableSocialSecurityWages zeroes those components for capped payrolls.
                    taxWagesSum += (payroll.Taxable.Sum()) + payroll.Informational.Law324;

                    decimal mxPls = taxWagesSum > maxMedPlus ? (taxWagesSum - maxMedPlus) : 0;

                    payroll.Deductions.MedicarePlus = mxPls;
                }
            }

            return payrolls;
        }

        /// <summary>
        /// With RecalcTaxLiability set, each month's liability is that month's SumAllPercents()
        /// from the calculation, and Months must hold at least twelve entries. Otherwise the form's
        /// entered months are used when their sum is positive.
        /// </summary>
        public static MonthlyTaxLiability CalculateMonthlyTaxLiability(IRS943CalculationModel calculations, IRS943Model model)
        {
            MonthlyTaxLiability m = new MonthlyTaxLiability();

            if (model.RecalcTaxLiability)
            {
                m.January = calculations.Months[0].SumAllPercents();
                m.February = calculations.Months[1].SumAllPercents();
                m.March = calculations.Months[2].SumAllPercents();
                m.April = calculations.Months[3].SumAllPercents();
                m.May = calculations.Months[4].SumAllPercents();
                m.June = calculations.Months[5].SumAllPercents();
                m.July = calculations.Months[6].SumAllPercents();
                m.August = calculations.Months[7].SumAllPercents();
                m.September = calculations.Months[8].SumAllPercents();
                m.October = calculations.Months[9].SumAllPercents();
                m.November = calculations.Months[10].SumAllPercents();
                m.December = calculations.Months[11].SumAllPercents();
                m.Total = calculations.Months.Sum(x => x.SumAllPercents());
            }
            else
            {
                // When the form has a liability model, setting Total below writes that Total back
                // into model.Form as well.
                MonthlyTaxLiabilityModel mm = model.Form.MonthlyTaxLiability ?? new MonthlyTaxLiabilityModel();

                bool hasCalculation = mm.January
                                      + mm.February
                                      + mm.March
                                      + mm.April
                                      + mm.May
                                      + mm.June
                                      + mm.July
                                      + mm.August
                                      + mm.September
                                      + mm.October
                                      + mm.November
                                      + mm.December > 0;

                // If the entered months sum to zero or less, the fresh, unfilled
                // MonthlyTaxLiability below is returned and the entries are not used.
                if (hasCalculation)
                {
                    mm.Total = mm.January
                            + mm.February
                            + mm.March
                            + mm.April
                            + mm.May
                            + mm.June
                            + mm.July
                            + mm.August
                            + mm.September
                            + mm.October
                            + mm.November
                            + mm.December;

                    return Mapper.Map<MonthlyTaxLiability>(mm);
                }
            }

            return m;

        }

        /// <summary>
        /// Recomputes Total as the sum of the twelve entered months and returns the form's own
        /// liability model, changed in place, or a new one when the form has none.
        /// </summary>
        public MonthlyTaxLiabilityModel CalculateMonthlyTaxLiabilityModel(IRS943Model model)
        {

            MonthlyTaxLiabilityModel m = model.Form.MonthlyTaxLiability ?? new MonthlyTaxLiabilityModel();

            m.Total = m.January
                      + m.February
                      + m.March
                      + m.April
                      + m.May
                      + m.June
                      + m.July
                      + m.August
                      + m.September
                      + m.October
                      + m.November
                      + m.December;

            return m;

        }

        /// <summary>
        /// Caps each employee's social security wages at SSMaximumBaseWage across that employee's
        /// payrolls in pay-date order. Taxable.Total first records each payroll's uncapped total,
        /// which GetNewIRS943Calculation later uses as Medicare wages.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var emps = payrolls.Select(e => e.EmployeeId).Distinct().ToList();

            decimal ssMaximumBaseWage = (decimal)app.Payroll.Values.SSMaximumBaseWage;

            foreach (string emp in emps)
            {
                var query = payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(d => d.PayDate);

                // runningTotal is the wage base still left for this employee. It starts at the
                // full maximum and drops to 0 once a payroll reaches it.
                decimal runningTotal = ssMaximumBaseWage;

                foreach (PayrollCalculationModel payroll in query)
                {
                    // Tips are not part of this total but are still zeroed when the cap is hit.
                    decimal total = payroll.Taxable.Wages + payroll.Taxable.Commissions +
                                    payroll.Taxable.Allowances +
                                    payroll.Taxable.Other + payroll.Informational.Law324;

                    payroll.Taxable.Total = total;

                    // The payroll that reaches the base keeps only the remaining room as Wages.
                    // For example, with a base of 100,000, payrolls of 60,000, 50,000 and 10,000
                    // keep taxable social security amounts of 60,000, 40,000 and 0. Their
                    // Taxable.Total values stay at 60,000, 50,000 and 10,000.
                    if (total >= runningTotal)
                    {
                        payroll.Taxable.Wages = runningTotal;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Informational.Law324 = 0;
                        runningTotal = 0;
                    }
                    else
                    {
                        runningTotal -= total;
                    }

                }
            }

            return payrolls;
        }

        /// <summary>
        /// Produces twelve month buckets, each with per-day amounts, for the given year. Days hold
        /// the sum of the 12.4%, 2.9% and 0.9% tax amounts of that day's payrolls. Months and
        /// YearTotal are built from the rounded daily values.
        /// </summary>
        public static IRS943CalculationModel GetNewIRS943Calculation(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int year)
        {
            DateTime from = new DateTime(year, 1, 1);

            IRS943CalculationModel irs943 = IRS943CalculationModel.Initialize(year);


            // The Medicare excess must be computed before the social security cap zeroes the wage
            // components, because it reads those components.
            foreach (PayrollCalculationModel payroll in GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app))
            {

                // Earlier payrolls are skipped here only after they have counted toward both
                // running wage sums, so they still use up each employee's bases.
                if (payroll.PayDate < from)
                    continue;

                decimal taxableSocialSecurityWages = payroll.Taxable.Wages + payroll.Taxable.Commissions + payroll.Taxable.Allowances + payroll.Taxable.Other + payroll.Informational.Law324;
                decimal taxableSocialSecurityWagesTotal = taxableSocialSecurityWages * 0.124m;

                decimal taxableMedicareWages = payroll.Taxable.Total;
                decimal taxableMedicareWagesTotal = payroll.Taxable.Total * 0.029m;

                decimal taxableAdMeWages = payroll.Deductions.MedicarePlus;
                decimal taxableAdMeWagesTotal = payroll.Deductions.MedicarePlus * 0.009m;

                // Because from is 1 January, the month index is PayDate.Month - 1. For example, a
                // payroll dated 15 March goes to Months[2] and day slot Amounts[14].
                irs943.Months[payroll.PayDate.Month - from.Month].TaxableSsnWagesAmounts += taxableSocialSecurityWages;
                irs943.Months[payroll.PayDate.Month - from.Month].TaxableSsnWagesAmountsPercent += taxableSocialSecurityWagesTotal;
                
                irs943.Months[payroll.PayDate.Month - from.Month].TaxableMedicareWagesAmounts += taxableMedicareWages;
                irs943.Months[payroll.PayDate.Month - from.Month].TaxableMedicareWagesAmountsPercent += taxableMedicareWagesTotal;

                irs943.Months[payroll.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesAmounts += taxableAdMeWages;
                irs943.Months[payroll.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesAmountsPercent += taxableAdMeWagesTotal;

                irs943.Months[payroll.PayDate.Month - from.Month].Total += (taxableSocialSecurityWagesTotal + taxableMedicareWagesTotal + taxableAdMeWagesTotal);
                irs943.Months[payroll.PayDate.Month - from.Month].Amounts[payroll.PayDate.Day - 1] +=
                    (taxableSocialSecurityWagesTotal + taxableMedicareWagesTotal + taxableAdMeWagesTotal);

            }


            // Each day is rounded away from zero to the configured number of decimals. Each month
            // total is then replaced by the sum of its rounded days, so the month, day and year
            // figures add up exactly.
            foreach (MonthsCalc943Model month in irs943.Months)
            {
                month.Total = month.Total.RoundAway(app.SystemSetup.NumberRoundDecimals);

                int i = 0;
                foreach (decimal d in month.Amounts)
                {
                    month.Amounts[i] = d.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    i++;
                }

                // This overwrites the rounded Total set a few lines above.
                month.Total = month.Amounts.Sum(a => a);
                irs943.YearTotal += month.Total;
            }

            return irs943;
        }

        #endregion

        #region IRS943A Return Form

        /// <summary>
        /// Builds the daily-liability form for the application's current year; unlike ReturnForm,
        /// no other year can be chosen. It runs the same employee filter, payroll query and
        /// calculation as the annual form.
        /// </summary>
        public static IRS943AForm ReturnIRS943A(string companyId)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            int year = int.Parse(application.Year);

            IList<Employee> employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = companyId,
                IncludeInactives = true
            }).Employees;

            var emps = employees.Where(e => e.IsAgricultural).Select(a => a.Id).Distinct().ToList();

            var payrolls = Mapper.Map<List<PayrollCalculationModel>>(Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = companyId,
                EmployeesId = emps,
                Year = year,
                PayDateFrom = new DateTime(year, 1, 1),
                PayDateTo = new DateTime(year, 12, 31), 
            }).Payrolls);


            IRS943AForm irs943A = IRS943AForm.Initialize(year);

            IRS943CalculationModel calculations = GetNewIRS943Calculation(payrolls, application, companyId, year);

            int n = 0;
            foreach (var month in calculations.Months)
            {
                // Each month takes the calculation's daily amounts, and its total is re-summed
                // from them. irs943A.Months must have at least as many entries as the
                // calculation's Months.
                irs943A.Months[n].Amounts = month.Amounts;
                irs943A.Months[n].Total = month.Amounts.Sum(a => a);
                n++;
            }
            // The year total is summed from the daily amounts again rather than taken from
            // calculations.YearTotal; both come from the same rounded days.
            irs943A.YearTotal = calculations.Months.Sum(t => t.Amounts.Sum(s => s));

            return irs943A;
        }

        /// <summary>
        /// Re-totals a form edited by the user. Each month's Total becomes the sum of its daily
        /// Amounts, and YearTotal becomes the sum of the twelve month totals. Months must hold at
        /// least twelve entries or the loop throws.
        /// </summary>
        public IRS943AFormModel CalculateIRS943AFormModel(IRS943AFormModel model)
        {
            // formMonths refers to the same array as model.Months, so the Total read on the next
            // step is the value just assigned. For example, months summing to 100 and 50 give a
            // YearTotal of 150.
            MonthDataModel[] formMonths = model.Months;

            model.YearTotal = 0;

            for (int i = 0; i < 12; i++)
            {
                model.Months[i].Total = formMonths[i].Amounts.Sum();
                model.YearTotal += formMonths[i].Total;
            }

            return model;
        }


        #endregion

        
    }

}
