/*
 * Builds annual employer tax return figures for agricultural employees. ReturnForm and
 * ReturnIRS943A fetch the company's agricultural employees and their payrolls for one calendar
 * year through simplyCQRS.Bus queries, then pass the mapped PayrollCalculationModel list to the
 * static calculators. GetNewIRS943Calculation is the shared core. It runs
 * GetMedicarePlusExcessOver and then GetTaxableSocialSecurityWages, both of which rewrite the
 * payroll objects in place, and then buckets social security (12.4%), Medicare (2.9%) and
 * additional Medicare (0.9%) tax by month and day. CalculateForm turns those buckets, or the
 * figures already on the model, into form lines, and the other methods total the liability
 * schedules.
 */
using RalmeVia.Module.PRPay24.CQRS.Queries;
using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay24.Models.Payroll;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay24.Models.Month;

namespace RalmeVia.Module.PRPay24.Infrastructure.Calculations
{
    public class CalculateAnnualReport_943
    {
        /// <summary>
        /// Loads the application settings, the company's agricultural employees (inactive ones
        /// included) and their payrolls dated within the report year, then leaves all arithmetic to
        /// CalculateForm.
        /// </summary>
        public IRS943Form ReturnForm(Models.IRS94X.IRS943.IRS943Model model)
        {
            var app = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            // A Year of zero or less falls back to the application's year, which must parse as an
            // integer or int.Parse throws.
            var year = model.Year > 0 ? model.Year : int.Parse(app.Year);
            var employees = simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = model.CompanyId, IncludeInactives = true })
                .Employees;

            // Only agricultural employees feed the payroll query, so payrolls of other employees
            // never reach the return.
            var empsId = employees.Where(e => e.IsAgricultural).Select(a => a.Id).Distinct().ToList();

            var r = simplyCQRS.Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = model.CompanyId,
                EmployeesId = empsId,
                Year = year,
                PayDateFrom = new DateTime(year, 1, 1),
                PayDateTo = new DateTime(year, 12, 31)
            });

            var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = model.CompanyId });

            return CalculateForm(AutoMapper.Mapper.Map<List<PayrollCalculationModel>>(r.Payrolls.ToList()), company, app, model);
        }

        /// <summary>
        /// Fills the lines on model.Form and returns a new IRS943Form built from them. Tax lines
        /// come from fresh payroll calculations when RecalculateForm is set, and otherwise from the
        /// wage amounts already on the form. The monthly liability is recalculated only when
        /// RecalcTaxLiability is set.
        /// </summary>
        public static IRS943Form CalculateForm(IEnumerable<PayrollCalculationModel> payrolls, Company company, Application app, Models.IRS94X.IRS943.IRS943Model model)
        {
            var year = model.Year > 0 ? model.Year : int.Parse(app.Year);
            // This counts distinct employees with any payroll dated before April 1 of the
            // report year.
            var numberEmployeesInThePaidPeriod = payrolls.Where(prl => prl.PayDate < new DateTime(year, 4, 1))
                .GroupBy(ge => new { empId = ge.EmployeeId })
                .Select(ge => new List<string> { ge.Key.empId })
                .Count();

            var monthlyTaxLiability = AutoMapper.Mapper.Map<MonthlyTaxLiability>(model.Form.MonthlyTaxLiability);

            // Payroll calculations run only when a recalc flag is set. Otherwise an empty model is
            // passed on, which works because CalculateMonthlyTaxLiability reads Months only when
            // RecalcTaxLiability is true, and the branch below reads it only when RecalculateForm
            // is true.
            var calculations = model.RecalculateForm || model.RecalcTaxLiability ? GetNewIRS943Calculation(payrolls, app, company.Id, year) : new Models.IRS94X.IRS943.IRS943CalculationModel();
            monthlyTaxLiability = CalculateMonthlyTaxLiability(calculations, model);

            if (model.RecalculateForm)
            {
                // Wage totals and taxes are summed from the monthly buckets. The taxes were
                // accumulated unrounded per payroll, so rounding happens once on the yearly sum,
                // using the system decimal setting. The social security wage total is left
                // unrounded.
                model.Form.TaxableSocialSecurityWages = calculations.Months.Sum(x => x.TaxableSsnWagesAmounts);
                model.Form.Line3 = calculations.Months.Sum(x => x.TaxableSsnWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TaxableMedicareWages = calculations.Months.Sum(x => x.TaxableMedicareWagesAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.Line5 = calculations.Months.Sum(x => x.TaxableMedicareWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TaxableAdditionalMedicareWages = calculations.Months.Sum(x => x.TaxableAdditionalMedicareWagesAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.Line7 = calculations.Months.Sum(x => x.TaxableAdditionalMedicareWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.Line9 = model.Form.Line3 + model.Form.Line5 + model.Form.Line7;
            }
            else
            {
                // Without recalculation, the taxes are derived from the wage amounts on the form
                // at fixed rates and rounded to cents. For example, 10,000.00 in social security
                // wages gives Line3 1,240.00, and 10,000.00 in Medicare wages gives Line5 290.00.
                model.Form.Line3 = (model.Form.TaxableSocialSecurityWages * 0.124m).RoundAway(2);
                model.Form.Line5 = (model.Form.TaxableMedicareWages * 0.029m).RoundAway(2);
                model.Form.Line7 = (model.Form.TaxableAdditionalMedicareWages * 0.009m).RoundAway(2);
                model.Form.Line9 = (model.Form.Line3 + model.Form.Line5 + model.Form.Line7);
            }

            // Line10 and Line12 are used as entered. Line11 adds Line10 to the tax total, and
            // Line13 subtracts Line12 from it, floored at zero.
            model.Form.Line11 = model.Form.Line9 + model.Form.Line10;
            model.Form.Line13 = model.Form.Line11 - model.Form.Line12 < 0 ? 0 : (model.Form.Line11 - model.Form.Line12);
            // At most one of Line15 and Line16 is non-zero. With Line13 at 500 and Line14 at 650,
            // Line15 is 0 and Line16 is 150; when the two are equal, both are 0.
            model.Form.Line15 = model.Form.Line13 > model.Form.Line14 ? (model.Form.Line13 - model.Form.Line14).RoundAway(2) : 0;
            model.Form.Line16 = model.Form.Line14 > model.Form.Line13 ? Math.Abs((model.Form.Line14 - model.Form.Line13).RoundAway(2)) : 0;


                return new IRS943Form
                {
                    NumberOfEmployeesInThePaidPeriod = numberEmployeesInThePaidPeriod,
                    TaxableSocialSecurityWages = model.Form.TaxableSocialSecurityWages,
                    Line3 = model.Form.Line3,
                    TaxableMedicareWages = model.Form.TaxableMedicareWages,
                    Line5 = model.Form.Line5,
                    TaxableAdditionalMedicareWages = model.Form.TaxableAdditionalMedicareWages,
                    Line7 = model.Form.Line7,
                    Line9 = model.Form.Line9,
                    Line10 = model.Form.Line10,
                    Line11 = model.Form.Line11,
                    Line12 = model.Form.Line12,
                    Line13 = model.Form.Line13,
                    Line14 = model.Form.Line14,
                    Line15 = model.Form.Line15,
                    Line16 = model.Form.Line16,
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
                    MonthlyTaxLiability = monthlyTaxLiability ?? new MonthlyTaxLiability()
                };
        }

        /// <summary>
        /// Sets Deductions.MedicarePlus on each payroll to the part of it that pushes the
        /// employee's running total past MedicarePlusMinimumWageBase. Payrolls are walked per
        /// employee in pay-date order and changed in place, and the same sequence is returned.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var empsId = payrolls.Select(e => e.EmployeeId).Distinct().ToList();

            var medicarePlusMinimumWageBase = app.Payroll.Values.MedicarePlusMinimumWageBase;
            foreach (var emp in empsId)
            {
                var prls = payrolls.Where(x => x.EmployeeId.In(emp))
                    .OrderBy(a => a.PayDate);
                decimal socialSecurityTax = 0;

                foreach (var prl in prls)
                {
                    // Clamping the running total back to the base before each addition means each
                    // later payroll's excess is only its own amount. With a base of 200,000, a
                    // running total of 190,000 plus a 15,000 payroll gives MedicarePlus 5,000. The
                    // next 3,000 payroll starts from 200,000 and gets 3,000.
                    if (socialSecurityTax > medicarePlusMinimumWageBase)
                    {
                        socialSecurityTax = medicarePlusMinimumWageBase;
                    }

                    // The amounts read here have not yet been capped by
                    // GetTaxableSocialSecurityWages, which is why GetNewIRS943Calculation calls
                    // this method first.
                    socialSecurityTax += prl.Taxable.Sum() + prl.Informational.Law324;
                    var newMedicare = socialSecurityTax > medicarePlusMinimumWageBase ? socialSecurityTax - medicarePlusMinimumWageBase : 0;
                    prl.Deductions.MedicarePlus = newMedicare;
                }
            }

            return payrolls;
        }

        /// <summary>
        /// When RecalcTaxLiability is false, returns the schedule stored on model.Form with its
        /// Total refreshed. Otherwise it takes each month's SumAllPercents from calculations, which
        /// must hold at least twelve months in calendar order.
        /// </summary>
        public static MonthlyTaxLiability CalculateMonthlyTaxLiability(Models.IRS94X.IRS943.IRS943CalculationModel calculations, Models.IRS94X.IRS943.IRS943Model model)
        {
            var newMtl = new MonthlyTaxLiability();

            if (!model.RecalcTaxLiability)
            {
                var monthlyTaxLiability = (model.Form.MonthlyTaxLiability ?? new Models.IRS94X.IRS943.MonthlyTaxLiabilityModel());

                // The stored months are kept only when their sum is positive; an all-zero or
                // missing schedule yields a new empty one. Total is written onto the object held
                // by model.Form when that object exists.
                if ((monthlyTaxLiability.January + monthlyTaxLiability.February + monthlyTaxLiability.March + monthlyTaxLiability.April +
                   monthlyTaxLiability.May + monthlyTaxLiability.June + monthlyTaxLiability.July + monthlyTaxLiability.August +
                   monthlyTaxLiability.September + monthlyTaxLiability.October + monthlyTaxLiability.November + monthlyTaxLiability.December) > 0)
                {
                    monthlyTaxLiability.Total = monthlyTaxLiability.January + monthlyTaxLiability.February + monthlyTaxLiability.March + monthlyTaxLiability.April +
                    monthlyTaxLiability.May + monthlyTaxLiability.June + monthlyTaxLiability.July + monthlyTaxLiability.August +
                    monthlyTaxLiability.September + monthlyTaxLiability.October + monthlyTaxLiability.November + monthlyTaxLiability.December;

                    return AutoMapper.Mapper.Map<MonthlyTaxLiability>(monthlyTaxLiability);
                }
                return newMtl;
            }
            
            newMtl.January = calculations.Months[0].SumAllPercents();
            newMtl.February = calculations.Months[1].SumAllPercents();
            newMtl.March = calculations.Months[2].SumAllPercents();
            newMtl.April = calculations.Months[3].SumAllPercents();
            newMtl.May = calculations.Months[4].SumAllPercents();
            newMtl.June = calculations.Months[5].SumAllPercents();
            newMtl.July = calculations.Months[6].SumAllPercents();
            newMtl.August = calculations.Months[7].SumAllPercents();
            newMtl.September = calculations.Months[8].SumAllPercents();
            newMtl.October = calculations.Months[9].SumAllPercents();
            newMtl.November = calculations.Months[10].SumAllPercents();
            newMtl.December = calculations.Months[11].SumAllPercents();

            newMtl.Total = calculations.Months.Sum(x => x.SumAllPercents());

            return newMtl;
        }

        /// <summary>
        /// Sets Total to the sum of the twelve months. When model.Form has no schedule, a new empty
        /// one is returned and model.Form is left without one.
        /// </summary>
        public Models.IRS94X.IRS943.MonthlyTaxLiabilityModel CalculateMonthlyTaxLiabilityModel(Models.IRS94X.IRS943.IRS943Model model)
        {
            var monthlyTaxLiability = (model.Form.MonthlyTaxLiability ?? new Models.IRS94X.IRS943.MonthlyTaxLiabilityModel());

            monthlyTaxLiability.Total = monthlyTaxLiability.January + monthlyTaxLiability.February + monthlyTaxLiability.March + monthlyTaxLiability.April +
                                        monthlyTaxLiability.May + monthlyTaxLiability.June + monthlyTaxLiability.July + monthlyTaxLiability.August +
                                        monthlyTaxLiability.September + monthlyTaxLiability.October + monthlyTaxLiability.November + monthlyTaxLiability.December;
            return monthlyTaxLiability;
        }

        /// <summary>
        /// Caps social security wages per employee at SSMaximumBaseWage, walking each employee's
        /// payrolls in pay-date order and editing them in place. Each payroll's uncapped gross is
        /// first kept in Taxable.Total.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var empsId = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            
            var ssMaximumBaseWage = (decimal)app.Payroll.Values.SSMaximumBaseWage;
            foreach (var emp in empsId)
            {
                var prls = payrolls.Where(x => x.EmployeeId.In(emp))
                    .OrderBy(d => d.PayDate);
                // socialSecurityTax holds the wage base this employee still has left. With a base
                // of 100,000 and payrolls of 60,000, 50,000 and 10,000, the first payroll leaves
                // 40,000. The second is cut to Wages 40,000 with its other fields zeroed, and the
                // remainder drops to 0. The third then meets the >= test and ends with Wages 0.
                var socialSecurityTax = ssMaximumBaseWage;
                foreach (var prl in prls)
                {
                    // Tips are left out of this gross but are zeroed with the other fields once
                    // the base is reached.
                    var grossPayment = prl.Taxable.Wages + prl.Taxable.Commissions + prl.Taxable.Allowances + prl.Taxable.Other + prl.Informational.Law324;

                    prl.Taxable.Total = grossPayment;
                    if (grossPayment >= socialSecurityTax)
                    {
                        prl.Taxable.Wages = socialSecurityTax;
                        prl.Taxable.Commissions = 0;
                        prl.Taxable.Allowances = 0;
                        prl.Taxable.Tips = 0;
                        prl.Taxable.Other = 0;
                        prl.Informational.Law324 = 0;
                        socialSecurityTax = 0;
                        continue;
                    }
                    socialSecurityTax -= grossPayment;
                }
            }

            return payrolls;
        }
        /// <summary>
        /// Recria o Calculo da Contribuição do empregador 
        /// </summary>
        public static Models.IRS94X.IRS943.IRS943CalculationModel GetNewIRS943Calculation(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int year)
        {
            // from fixes month index 0 at January, and the filter below drops payrolls dated
            // before it.
            var from = new DateTime(year, 1, 1);

            var calls = Models.IRS94X.IRS943.IRS943CalculationModel.Initialize(year);

            // Order matters here: GetMedicarePlusExcessOver must read the taxable fields before
            // GetTaxableSocialSecurityWages caps them. Both calls modify the caller's payroll
            // objects.
            foreach (var prl in GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app).Where(x => x.PayDate >= @from))
            {
                // Recomputed after capping, so this gross is the capped social security wage,
                // while Taxable.Total (tw) is the uncapped gross used for Medicare.
                var grossPayment = prl.Taxable.Wages + prl.Taxable.Commissions + prl.Taxable.Allowances + prl.Taxable.Other + prl.Informational.Law324;

                var tsw = grossPayment * 0.124m;
                var tw = prl.Taxable.Total;
                var mw = prl.Taxable.Total * 0.029m;

                var atw = prl.Deductions.MedicarePlus;
                var awat = prl.Deductions.MedicarePlus * 0.009m;

                // A payroll paid on 15 March adds to Months[2] and Amounts[14]. Total and the
                // daily amount receive the unrounded combined tax tsw + mw + awat.
                calls.Months[prl.PayDate.Month - @from.Month].TaxableSsnWagesAmounts += grossPayment;
                calls.Months[prl.PayDate.Month - @from.Month].TaxableSsnWagesAmountsPercent += tsw;
                calls.Months[prl.PayDate.Month - @from.Month].TaxableMedicareWagesAmounts += tw;
                calls.Months[prl.PayDate.Month - @from.Month].TaxableMedicareWagesAmountsPercent += mw;
                calls.Months[prl.PayDate.Month - @from.Month].TaxableAdditionalMedicareWagesAmounts += atw;
                calls.Months[prl.PayDate.Month - @from.Month].TaxableAdditionalMedicareWagesAmountsPercent += awat;

                calls.Months[prl.PayDate.Month - @from.Month].Total += (tsw + mw + awat);
                calls.Months[prl.PayDate.Month - @from.Month].Amounts[prl.PayDate.Day - 1] += (tsw + mw + awat);
            }

            foreach (var month in calls.Months)
            {
                // Each daily amount is rounded with RoundAway, and the month Total is then
                // replaced by the sum of the rounded days, so the month always equals its daily
                // schedule. YearTotal accumulates these month totals.
                month.Total = month.Total.RoundAway(app.SystemSetup.NumberRoundDecimals);

                var i = 0;
                foreach (var am in month.Amounts)
                {
                    month.Amounts[i] = am.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    i++;
                }
                
                month.Total = month.Amounts.Sum<decimal>(a => a);
                calls.YearTotal += month.Total;
            }

            return calls;
        }

        /// <summary>
        /// Builds the daily liability schedule for the application's year only, using the same
        /// query and GetNewIRS943Calculation as ReturnForm.
        /// </summary>
        public static IRS943AForm ReturnIRS943A(string companyId)
        {
            var app = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            var year = int.Parse(app.Year);
            var employees = simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true })
                .Employees;

            var empsId = employees.Where(e => e.IsAgricultural).Select(a => a.Id).Distinct().ToList();

            var r = simplyCQRS.Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = companyId,
                EmployeesId = empsId,
                Year = year,
                PayDateFrom = new DateTime(year, 1, 1),
                PayDateTo = new DateTime(year, 12, 31)
            });

            var payrolls = AutoMapper.Mapper.Map<List<PayrollCalculationModel>>(r.Payrolls);

            var form = IRS943AForm.Initialize(year);

            var calculations = GetNewIRS943Calculation(payrolls, app, companyId, year);

            
            var i = 0;
            foreach (var monthsCalc943Model in calculations.Months)
            {
                // Months are paired by position with the form from IRS943AForm.Initialize. Month
                // and year totals are re-summed from the daily amounts.
                form.Months[i].Amounts = monthsCalc943Model.Amounts;
                form.Months[i].Total = monthsCalc943Model.Amounts.Sum(a => a);
                i++;
            }

            form.YearTotal = calculations.Months.Sum(t => t.Amounts.Sum(s => s));


            return form;
        }

        /// <summary>
        /// Recomputes the first twelve month totals from their daily amounts and sums them into
        /// YearTotal. YearTotal is reset first so repeated calls don't accumulate, and fm is
        /// model.Months, so fm[i].Total reads the value just set.
        /// </summary>
        public Models.IRS94X.IRS943.IRS943AFormModel CalculateIRS943AFormModel(Models.IRS94X.IRS943.IRS943AFormModel model)
        {
            var fm = model.Months;

            model.YearTotal = 0;
            for (int i = 0; i < 12; i++)
            {
                model.Months[i].Total = fm[i].Amounts.Sum();
                model.YearTotal += fm[i].Total;
            }

            return model;
        }
    }
}
