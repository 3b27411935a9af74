/*
 * Builds the figures for an annual employer payroll tax return from one company's payrolls for a
 * year: Part 1 line amounts with balance due or overpayment, and Part 2 monthly tax liability.
 * ReturnPart1 and ReturnPart2 load settings, the company's non-agricultural employees and their
 * payrolls through the query bus, map the payrolls to calculation models and pass them to
 * CalculatePart1 or CalculatePart2. Both calculations go through GetNewIRS944Calculation, which
 * first runs GetMedicarePlusExcessOver and then GetTaxableSocialSecurityWages. Both of these
 * change the payroll models in place, and the result is then bucketed into monthly tax amounts.
 * CalculatePart2 reads TotalTaxesAfterAdjustmentsAndCredits from model.Part1, so that figure must
 * be computed or filled in before Part 2.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS944;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateAnnualReport_944
    {
        /// <summary>
        /// Loads the data for the Part 1 calculation and delegates all arithmetic to
        /// CalculatePart1. Because model.Part1 is passed along, the caller's model is updated as a
        /// side effect.
        /// </summary>
        public RalmeVia.Module.PRPay22.Data.Entities.IRS944Part1 ReturnPart1(RalmeVia.Module.PRPay22.Models.IRS94X.IRS944.IRS944Model model)
        {
            Application application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            // A Year of zero or less falls back to the application's configured year string, and
            // int.Parse throws if that string is not numeric.
            int selectedYear = ((model.Year > 0) ? model.Year : int.Parse(application.Year));
            IList<Employee> all = simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = model.CompanyId,
                IncludeInactives = true
            }).Employees;
            // Agricultural employees are excluded, while inactive ones are kept (IncludeInactives
            // above). This way payrolls of employees who left during the year still count.
            List<string> employeesId = (from e in all
                                        where !e.IsAgricultural
                                        select e.Id).Distinct().ToList();
            // The query covers 1 January to 31 December of the selected year.
            PayrollsByEmployeesIdByPayDateFromToQueryResult payrollsResult = simplyCQRS.Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = model.CompanyId,
                EmployeesId = employeesId,
                Year = selectedYear,
                PayDateFrom = new DateTime(selectedYear, 1, 1),
                PayDateTo = new DateTime(selectedYear, 12, 31)
            });
            Company company = simplyCQRS.Bus.Query<Company>(new CompanyQuery
            {
                CompanyId = model.CompanyId
            });
            // Payrolls are mapped into a List, so the in-place changes made later by the cap and
            // excess passes stay on the same objects that are later tallied.
            return CalculatePart1(Mapper.Map<List<PayrollCalculationModel>>(payrollsResult.Payrolls.ToList()), company, application, model);
        }

        /// <summary>
        /// Fills in the derived lines of model.Part1 (it writes into the caller's object) and
        /// returns a fresh entity copy of every line. Outside the no-wages branch, model.Part1 must
        /// be non-null because it is dereferenced directly.
        /// </summary>
        public static RalmeVia.Module.PRPay22.Data.Entities.IRS944Part1 CalculatePart1(IEnumerable<PayrollCalculationModel> payrolls, Company company, Application app, IRS944Model model)
        {
            // When the no-wages flag is set, nothing is calculated. Only a few user-entered values
            // are carried over, and the overpayment is deposits minus adjustments, e.g. 500 − 20 =
            // 480.
            if (model.Part1 != null && model.Part1.NoWagesTipsOrOtherPayments)
            {
                return new RalmeVia.Module.PRPay22.Data.Entities.IRS944Part1
                {
                    NoWagesTipsOrOtherPayments = true,
                    CurrentYearsAdjustments = model.Part1?.CurrentYearsAdjustments ?? 0m,
                    TotalTaxesAfterAdjustments = model.Part1?.TotalTaxesAfterAdjustments ?? 0m,
                    TotalTaxesAfterAdjustmentsAndCredits = model.Part1?.TotalTaxesAfterAdjustmentsAndCredits ?? 0m,
                    TotalDepositsForThisYear = model.Part1?.TotalDepositsForThisYear ?? 0m,
                    Line10F = model.Part1?.Line10F ?? 0m,
                    ApplyToNextReturnOrReimburse = ((model.Part1 != null) ? model.Part1.ApplyToNextReturnOrReimburse : string.Empty),
                    Overpayment = ((model.Part1 == null) ? 0m : (model.Part1.TotalDepositsForThisYear - model.Part1.CurrentYearsAdjustments))
                };
            }
            // RecalculatePart1 takes the taxable bases from the payrolls. Otherwise the amounts
            // already entered in model.Part1 are kept and only their tax lines are recomputed.
            if (model.RecalculatePart1)
            {
                IRS944CalculationModel calculation = GetNewIRS944Calculation(payrolls, app, company.Id, model.Year > 0 ? model.Year : int.Parse(app.Year));
                // The wage base is summed from the months without rounding, unlike the tips and
                // Medicare bases below.
                model.Part1.TaxableSocialSecurityWages = calculation.Months.Sum((MonthsCalcModel x) => x.TaxableSsnWagesAmounts);
                // Tax lines are the sum of the unrounded per-month taxes, rounded once with
                // RoundEven to the configured number of decimals. Per-month rounding does not feed
                // in here.
                model.Part1.TaxableSocialSecurityWagesTotal = (from x in calculation.Months
                                                               select x.TaxableSsnWagesAmountsPercent).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.Line4Ai = calculation.Months.Sum((MonthsCalcModel x) => x.Line4AiAmount);
                model.Part1.Line4AiTotal = (from x in calculation.Months
                                            select x.Line4AiPercent).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.Line4Aii = calculation.Months.Sum((MonthsCalcModel x) => x.Line4AiiAmount);
                model.Part1.Line4AiiTotal = (from x in calculation.Months
                                             select x.Line4AiiPercent).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableSocialSecurityTips = (from x in calculation.Months
                                                         select x.TaxableSSTipsAmounts).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableSocialSecurityTipsTotal = (from x in calculation.Months
                                                              select x.TaxableSSTipsAmountsPercent).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableMedicareWagesTips = (from x in calculation.Months
                                                        select x.TaxableMedicareWagesTipsAmounts).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableMedicareWagesTipsTotal = (from x in calculation.Months
                                                             select x.TaxableMedicareWagesTipsAmountsPercent).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableAdditionalMedicareWagesTips = (from x in calculation.Months
                                                                  select x.TaxableAdditionalMedicareWagesTipsAmounts).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Part1.TaxableAdditionalMedicareWagesTipsTotal = (from x in calculation.Months
                                                                       select x.TaxableAdditionalMedicareWagesTipsAmountsPercent).Sum().RoundEven(app.SystemSetup.NumberRoundDecimals);
            }
            else
            {
                // Entered amounts are taxed at fixed rates and rounded to cents with RoundAway,
                // e.g. 10,000 × 0.124 = 1,240.00 and 1,234.56 × 0.029 = 35.80224 → 35.80.
                model.Part1.TaxableSocialSecurityWagesTotal = (model.Part1.TaxableSocialSecurityWages * 0.124m).RoundAway(2);
                model.Part1.Line4AiTotal = (model.Part1.Line4Ai * 0.062m).RoundAway(2);
                model.Part1.Line4AiiTotal = (model.Part1.Line4Aii * 0.062m).RoundAway(2);
                model.Part1.TaxableSocialSecurityTipsTotal = (model.Part1.TaxableSocialSecurityTips * 0.124m).RoundAway(2);
                model.Part1.TaxableMedicareWagesTipsTotal = (model.Part1.TaxableMedicareWagesTips * 0.029m).RoundAway(2);
                model.Part1.TaxableAdditionalMedicareWagesTipsTotal = (model.Part1.TaxableAdditionalMedicareWagesTips * 0.009m).RoundAway(2);
            }
            // Adds the six tax-line totals computed above, whichever branch produced them.
            model.Part1.TotalSocialSecurityAndMedicare = model.Part1.TaxableSocialSecurityWagesTotal + model.Part1.Line4AiTotal + model.Part1.Line4AiiTotal + model.Part1.TaxableSocialSecurityTipsTotal + model.Part1.TaxableMedicareWagesTipsTotal + model.Part1.TaxableAdditionalMedicareWagesTipsTotal;
            model.Part1.Line8G = model.Part1.QualifiedSmallBusinessTaxCredit + model.Part1.Line8B + model.Part1.Line8C + model.Part1.Line8D + model.Part1.Line8E;
            model.Part1.Line10H = model.Part1.TotalDepositsForThisYear + model.Part1.Line10D + model.Part1.Line10E + model.Part1.Line10F + model.Part1.Line10G;
            model.Part1.TotalTaxesBeforeAdjustments = model.Part1.TotalSocialSecurityAndMedicare;
            // CurrentYearsAdjustments is added as given, so a negative adjustment lowers the
            // total.
            model.Part1.TotalTaxesAfterAdjustments = (model.Part1.TotalTaxesBeforeAdjustments + model.Part1.CurrentYearsAdjustments).RoundAway(app.SystemSetup.NumberRoundDecimals);
            // Credits cannot push the liability below zero, e.g. 1,000 taxes minus 1,200 credits
            // gives 0.
            model.Part1.TotalTaxesAfterAdjustmentsAndCredits = ((model.Part1.TotalTaxesAfterAdjustments - model.Part1.Line8G >= 0m) ? (model.Part1.TotalTaxesAfterAdjustments - model.Part1.Line8G) : 0m);
            // BalanceDue and Overpayment exclude each other: at most one is non-zero, and both are
            // zero when liability equals payments. For example, 3,000 owed against 2,750 paid
            // gives a balance due of 250.00.
            model.Part1.BalanceDue = ((model.Part1.TotalTaxesAfterAdjustmentsAndCredits > model.Part1.Line10H) ? (model.Part1.TotalTaxesAfterAdjustmentsAndCredits - model.Part1.Line10H).RoundAway(2) : 0m);
            model.Part1.Overpayment = ((model.Part1.Line10H > model.Part1.TotalTaxesAfterAdjustmentsAndCredits) ? (model.Part1.Line10H - model.Part1.TotalTaxesAfterAdjustmentsAndCredits).RoundAway(2) : 0m);
            // The returned entity is a separate copy of model.Part1 with the no-wages flag forced
            // to false, since that case returned earlier.
            return new RalmeVia.Module.PRPay22.Data.Entities.IRS944Part1
            {
                TaxableSocialSecurityWages = model.Part1.TaxableSocialSecurityWages,
                TaxableSocialSecurityWagesTotal = model.Part1.TaxableSocialSecurityWagesTotal,
                Line4Ai = model.Part1.Line4Ai,
                Line4AiTotal = model.Part1.Line4AiTotal,
                Line4Aii = model.Part1.Line4Aii,
                Line4AiiTotal = model.Part1.Line4AiiTotal,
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
                Line8B = model.Part1.Line8B,
                Line8C = model.Part1.Line8C,
                Line8D = model.Part1.Line8D,
                Line8E = model.Part1.Line8E,
                Line8F = model.Part1.Line8F,
                Line8G = model.Part1.Line8G,
                TotalTaxesAfterAdjustmentsAndCredits = model.Part1.TotalTaxesAfterAdjustmentsAndCredits,
                TotalDepositsForThisYear = model.Part1.TotalDepositsForThisYear,
                Line10B = model.Part1.Line10B,
                Line10C = model.Part1.Line10C,
                Line10D = model.Part1.Line10D,
                Line10E = model.Part1.Line10E,
                Line10F = model.Part1.Line10F,
                Line10G = model.Part1.Line10G,
                Line10H = model.Part1.Line10H,
                Line10I = model.Part1.Line10I,
                ApplyToNextReturnOrReimburse = model.Part1.ApplyToNextReturnOrReimburse,
                NoWagesTipsOrOtherPayments = false
            };
        }

        /// <summary>
        /// Breaks the year's tax liability down by month from a fresh calculation over the
        /// payrolls. The threshold flags use the Part 1 liability already stored in model.Part1.
        /// </summary>
        public static IRS944Part2 CalculatePart2(IEnumerable<PayrollCalculationModel> payrolls, Company company, Application app, IRS944Model model)
        {
            var part2 = new IRS944Part2();
            IRS944CalculationModel calculation = GetNewIRS944Calculation(payrolls, app, company.Id, model.Year > 0 ? model.Year : int.Parse(app.Year));
            // Index 0 is January because the calculation starts on 1 January and months are
            // indexed by month number minus one.
            part2.January = calculation.Months[0].SumAllPercents();
            part2.February = calculation.Months[1].SumAllPercents();
            part2.March = calculation.Months[2].SumAllPercents();
            part2.April = calculation.Months[3].SumAllPercents();
            part2.May = calculation.Months[4].SumAllPercents();
            part2.June = calculation.Months[5].SumAllPercents();
            part2.July = calculation.Months[6].SumAllPercents();
            part2.August = calculation.Months[7].SumAllPercents();
            part2.September = calculation.Months[8].SumAllPercents();
            part2.October = calculation.Months[9].SumAllPercents();
            part2.November = calculation.Months[10].SumAllPercents();
            part2.December = calculation.Months[11].SumAllPercents();
            // The total adds each month's SumAllPercents directly rather than
            // calculation.MonthTotal, so it is independent of the per-month rounding done in
            // GetNewIRS944Calculation.
            part2.Total = (from x in calculation.Months
                           select x.SumAllPercents()).Sum();
            // The two flags always have opposite values: exactly 2,500 sets Is2500OrMore.
            part2.IsLessThan2500 = model.Part1.TotalTaxesAfterAdjustmentsAndCredits < 2500m;
            part2.Is2500OrMore = !part2.IsLessThan2500;
            return part2;
        }

        /// <summary>
        /// For each employee, walks that employee's payrolls in pay-date order with a running
        /// taxable total. Each payroll's Deductions.MedicarePlus is overwritten with the part of
        /// that payroll above the configured wage base. The same sequence is returned after its
        /// items have been changed.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            List<string> employeesId = (from e in payrolls
                                        select e.EmployeeId).Distinct().ToList();
            decimal medicarePlusMinimumWageBase = app.Payroll.Values.MedicarePlusMinimumWageBase;
            foreach (string emp in employeesId)
            {
                IOrderedEnumerable<PayrollCalculationModel> employeePayrolls = from x in payrolls
                                                                               where x.EmployeeId.In(emp)
                                                                               orderby x.PayDate
                                                                               select x;
                // The running total restarts at zero for each employee, so the base applies per
                // employee, not per company.
                decimal accumulated = 0m;
                foreach (PayrollCalculationModel item in employeePayrolls)
                {
                    // Clamping the running total back to the base after it has been crossed makes
                    // each payroll report only its own excess. For example, with a base of 200,000
                    // and pays of 150,000, 80,000 and 30,000, the excess is 0, then 30,000, then
                    // 30,000 (200,000 + 30,000 − 200,000).
                    if (accumulated > medicarePlusMinimumWageBase)
                    {
                        accumulated = medicarePlusMinimumWageBase;
                    }
                    accumulated += item.SumTaxableWithExemptSalary();
                    decimal medicarePlus = ((accumulated > medicarePlusMinimumWageBase) ? (accumulated - medicarePlusMinimumWageBase) : 0m);
                    item.Deductions.MedicarePlus = medicarePlus;
                }
            }
            return payrolls;
        }

        /// <summary>
        /// For each employee in pay-date order, rewrites the taxable fields so that only wages
        /// within the yearly social security maximum remain. Non-tip wages use up the base first
        /// and tips take what is left. Taxable.Total keeps the full uncapped amount.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            List<string> employeesId = (from e in payrolls
                                        select e.EmployeeId).Distinct().ToList();
            decimal ssMaximumBaseWage = (decimal)app.Payroll.Values.SSMaximumBaseWage;
            foreach (string emp in employeesId)
            {
                IOrderedEnumerable<PayrollCalculationModel> employeePayrolls = from x in payrolls
                                                                               where x.EmployeeId.In(emp)
                                                                               orderby x.PayDate
                                                                               select x;
                // The remaining base starts at the configured maximum for each employee and only
                // goes down.
                decimal remainingBase = ssMaximumBaseWage;
                foreach (PayrollCalculationModel item in employeePayrolls)
                {
                    decimal wagesWithoutTips = item.Taxable.Wages + item.Taxable.Commissions + item.Taxable.Allowances + item.Taxable.Other + item.Informational.Law324;
                    decimal totalTaxable = item.SumTaxableWithExemptSalary();
                    // Total is set before capping, so the Medicare lines later use the full
                    // taxable amount, not the capped one.
                    item.Taxable.Total = item.SumTaxableWithExemptSalary();
                    // When non-tip wages alone reach the remaining base, the whole capped amount
                    // is put into Wages and all other parts, tips included, are zeroed. Once the
                    // base reaches zero, every later payroll with non-negative wages takes this
                    // branch and is zeroed entirely.
                    if (wagesWithoutTips >= remainingBase)
                    {
                        item.Taxable.Wages = remainingBase;
                        item.Taxable.Commissions = 0m;
                        item.Taxable.Allowances = 0m;
                        item.Taxable.Tips = 0m;
                        item.Taxable.Other = 0m;
                        item.Informational.Law324 = 0m;
                        remainingBase = 0m;
                    }
                    else if (totalTaxable >= remainingBase)
                    {
                        // In this case the wages fit but wages plus tips do not. The wage parts
                        // are folded into Wages and tips get the remainder. For example, with
                        // 5,000 left, 3,000 wages and 7,000 total taxable, Wages becomes 3,000 and
                        // Tips becomes 2,000.
                        item.Taxable.Wages = wagesWithoutTips;
                        item.Taxable.Commissions = 0m;
                        item.Taxable.Allowances = 0m;
                        item.Taxable.Other = 0m;
                        item.Informational.Law324 = 0m;
                        item.Taxable.Tips = remainingBase - wagesWithoutTips;
                        remainingBase = 0m;
                    }
                    else
                    {
                        // The whole payroll fits under the base, so it is left unchanged and only
                        // the remaining base shrinks.
                        remainingBase -= totalTaxable;
                    }
                }
            }
            return payrolls;
        }

        /// <summary>
        /// Runs the Medicare-excess pass and then the social security cap pass over all given
        /// payrolls. It then adds each payroll dated on or after 1 January of the year into its
        /// month's base and tax amounts. Each month's total is rounded before the yearly total is
        /// built.
        /// </summary>
        public static IRS944CalculationModel GetNewIRS944Calculation(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int year)
        {
            var from = new DateTime(year, 1, 1);
            // The calculation's months are indexed from the month of the start date, here January,
            // so index = pay month − 1.
            IRS944CalculationModel calculation = IRS944CalculationModel.Initialize(from);
            // The excess pass runs first, on the payroll values before the cap pass overwrites the
            // Taxable and Law324 fields. Both passes see every payroll, including any dated before
            // the start date, but only payrolls on or after the start date are tallied.
            foreach (PayrollCalculationModel item in GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app).Where((PayrollCalculationModel x) => x.PayDate >= from))
            {
                // This is the capped social security wage: the cap pass has already limited these
                // fields.
                decimal ssWages = item.Taxable.Wages + item.Taxable.Commissions + item.Taxable.Allowances + item.Taxable.Other + item.Informational.Law324;
                decimal ssWagesTax = ssWages * 0.124m;
                decimal ssTipsTax = item.Taxable.Tips * 0.124m;
                // The Medicare base is the uncapped Total stored by the cap pass, so it keeps
                // growing after the social security maximum is reached.
                decimal medicareWages = item.Taxable.Total;
                decimal medicareTax = item.Taxable.Total * 0.029m;
                decimal medicarePlus = item.Deductions.MedicarePlus;
                decimal medicarePlusTax = item.Deductions.MedicarePlus * 0.009m;
                calculation.Months[item.PayDate.Month - from.Month].TaxableSsnWagesAmounts += ssWages;
                calculation.Months[item.PayDate.Month - from.Month].TaxableSsnWagesAmountsPercent += ssWagesTax;
                calculation.Months[item.PayDate.Month - from.Month].TaxableSSTipsAmounts += item.Taxable.Tips;
                calculation.Months[item.PayDate.Month - from.Month].TaxableSSTipsAmountsPercent += ssTipsTax;
                calculation.Months[item.PayDate.Month - from.Month].TaxableMedicareWagesTipsAmounts += medicareWages;
                calculation.Months[item.PayDate.Month - from.Month].TaxableMedicareWagesTipsAmountsPercent += medicareTax;
                calculation.Months[item.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesTipsAmounts += medicarePlus;
                calculation.Months[item.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesTipsAmountsPercent += medicarePlusTax;
                // The month total adds the four unrounded taxes. Rounding happens once per month
                // afterwards, not per payroll.
                calculation.Months[item.PayDate.Month - from.Month].Total += ssWagesTax + ssTipsTax + medicareTax + medicarePlusTax;
            }
            // MonthTotal is the sum of rounded month totals, so it can differ by a few cents from
            // rounding the whole year's sum at once.
            foreach (MonthsCalcModel month in calculation.Months)
            {
                month.Total = month.Total.RoundAway(app.SystemSetup.NumberRoundDecimals);
                calculation.MonthTotal += month.Total;
            }
            return calculation;
        }

        /// <summary>
        /// Loads the same data as ReturnPart1 and delegates to CalculatePart2. model.Part1 must
        /// already hold the Part 1 liability, because CalculatePart2 reads it for the threshold
        /// flags.
        /// </summary>
        public IRS944Part2 ReturnPart2(IRS944Model model)
        {
            Application application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            int selectedYear = ((model.Year > 0) ? model.Year : int.Parse(application.Year));
            IList<Employee> all = simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
            {
                CompanyId = model.CompanyId,
                IncludeInactives = true
            }).Employees;
            List<string> employeesId = (from e in all
                                        where !e.IsAgricultural
                                        select e.Id).Distinct().ToList();
            PayrollsByEmployeesIdByPayDateFromToQueryResult payrollsResult = simplyCQRS.Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = model.CompanyId,
                EmployeesId = employeesId,
                Year = selectedYear,
                PayDateFrom = new DateTime(selectedYear, 1, 1),
                PayDateTo = new DateTime(selectedYear, 12, 31)
            });
            Company company = simplyCQRS.Bus.Query<Company>(new CompanyQuery
            {
                CompanyId = model.CompanyId
            });
            // The payrolls are mapped afresh here, so the in-place changes made by a Part 1
            // calculation do not carry over into this one.
            return CalculatePart2(Mapper.Map<List<PayrollCalculationModel>>(payrollsResult.Payrolls.ToList()), company, application, model);
        }
    }
}
