/*
 * Builds the figures for an agricultural employer's annual payroll tax return (Form 943) and its
 * daily liability schedule (943-A) from one year of payrolls. ReturnForm and ReturnIRS943A load
 * the company's agricultural employees, inactive ones included, and their payrolls for the year
 * through the query bus, then pass them to the static calculation methods. GetNewIRS943Calculation
 * runs two passes that rewrite the payroll objects in place: first the Additional Medicare excess,
 * then the Social Security wage-base cap. It then sums the resulting taxes by month and by day.
 * CalculateForm either uses those sums or recomputes the taxes from wage amounts already on the
 * form, then derives the balance due or overpayment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using AutoMapper;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    public class CalculateAnnualReport_943
    {
        /// <summary>
        /// Gathers the inputs for CalculateForm: the agricultural employees of model.CompanyId and
        /// their payrolls paid from January 1 to December 31 of the chosen year.
        /// </summary>
        public IRS943Form ReturnForm(IRS943Model model)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            // A Year of zero or less means the application year, which is held as a string and
            // parsed here; a non-numeric value makes int.Parse throw.
            var year = model.Year > 0 ? model.Year : int.Parse(app.Year);
            var companies = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = model.CompanyId, IncludeInactives = true }).Employees;
            var employeeIds = companies.Where(e => e.IsAgricultural)
                .Select(a => a.Id)
                .Distinct()
                .ToList();

            var data = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = model.CompanyId,
                EmployeesId = employeeIds,
                Year = year,
                PayDateFrom = new DateTime(year, 1, 1),
                PayDateTo = new DateTime(year, 12, 31)
            });

            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = model.CompanyId });

            // The calculation passes write into these mapped models rather than into
            // data.Payrolls.
            return CalculateForm(Mapper.Map<List<PayrollCalculationModel>>(data.Payrolls.ToList()), company, app, model);
        }

        /// <summary>
        /// Counts the employees paid in the first quarter and picks either the saved or a
        /// recalculated monthly liability. Sets the three tax lines from fresh payroll sums or from
        /// the wage amounts already on model.Form, then derives the totals after adjustments and
        /// credits. Results are written back into model.Form as well as into the returned form.
        /// </summary>
        public static IRS943Form CalculateForm(IEnumerable<PayrollCalculationModel> payrolls, Company company, Application app, IRS943Model model)
        {
            // Counts distinct employees paid before April 1 of the model year, falling back to the
            // application year when the model year is zero or less.
            var year = model.Year > 0 ? model.Year : int.Parse(app.Year);
            // Only an upper bound is applied here; payrolls from ReturnForm start on January 1, so
            // this covers January through March.
            var payrollsForFirstMonth = payrolls.Where(prl => prl.PayDate < new DateTime(year, 4, 1));
            // Grouping by employee id counts each employee once however many checks they got;
            // three payrolls for one employee and one for another give 2.
            var employeeGrouping = payrollsForFirstMonth.GroupBy(prl => new { prl.EmployeeId })
                .Select(ge => new List<string>() { ge.Key.EmployeeId });
            var EmployeesInTheFirstMonthPaid = employeeGrouping.Count();

            MonthlyTaxLiability monthlyTaxLiability = Mapper.Map<MonthlyTaxLiability>(model.Form.MonthlyTaxLiability);
            var calculations = new IRS943CalculationModel();

            // Payroll sums are computed when either flag is set. Otherwise calculations stays
            // empty, which works because neither the saved-liability path nor the else branch
            // below reads it.
            if (model.RecalculateForm || model.RecalcTaxLiability)
            {
                calculations = GetNewIRS943Calculation(payrolls, app, company.Id, year);
            }

            // With RecalculateForm set but RecalcTaxLiability clear, fresh sums fill the tax lines
            // while the saved monthly liability is kept.
            monthlyTaxLiability = CalculateMonthlyTaxLiability(calculations, model);

            if (model.RecalculateForm)
            {
                // The Social Security wage sum is left unrounded, while the other five lines are
                // rounded with RoundEven to the configured decimals.
                model.Form.TaxableSocialSecurityWages = calculations.Months.Sum(x => x.TaxableSsnWagesAmounts);
                model.Form.TaxableSocialSecurityWagesTotal = calculations.Months.Sum(x => x.TaxableSsnWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TaxableMedicareWages = calculations.Months.Sum(x => x.TaxableMedicareWagesAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TaxableMedicareWagesTotal = calculations.Months.Sum(x => x.TaxableMedicareWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TaxableAdditionalMedicareWages = calculations.Months.Sum(x => x.TaxableAdditionalMedicareWagesAmounts).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TaxableAdditionalMedicareWagesTotal = calculations.Months.Sum(x => x.TaxableAdditionalMedicareWagesAmountsPercent).RoundEven(app.SystemSetup.NumberRoundDecimals);
                model.Form.TotalTaxesBeforeAdjustments = model.Form.TaxableSocialSecurityWagesTotal + model.Form.TaxableMedicareWagesTotal + model.Form.TaxableAdditionalMedicareWagesTotal;
            }
            else
            {
                // Here the wage amounts already on the form are kept and only the taxes are
                // recomputed at 12.4%, 2.9% and 0.9%, rounded away from zero to cents. For
                // example, 1,000.00 of Social Security wages gives 124.00, and 1,000.00 of
                // Medicare wages gives 29.00.
                model.Form.TaxableSocialSecurityWagesTotal = (model.Form.TaxableSocialSecurityWages * .124M).RoundAway(2);
                model.Form.TaxableMedicareWagesTotal = (model.Form.TaxableMedicareWages * .029M).RoundAway(2);
                model.Form.TaxableAdditionalMedicareWagesTotal = (model.Form.TaxableAdditionalMedicareWages * .009M).RoundAway(2);
                model.Form.TotalTaxesBeforeAdjustments = model.Form.TaxableSocialSecurityWagesTotal + model.Form.TaxableMedicareWagesTotal + model.Form.TaxableAdditionalMedicareWagesTotal;
            }

            // Adjustments are added and the small-business credit is subtracted; 500.00 in taxes
            // with 20.00 of adjustments and a 10.00 credit gives 520.00, then 510.00.
            model.Form.TotalTaxesAfterAdjustments = model.Form.TotalTaxesBeforeAdjustments + model.Form.CurrentYearAdjustments;
            model.Form.TotalTaxesAfterAdjustmentsAndCredits = model.Form.TotalTaxesAfterAdjustments - model.Form.QualifiedSmallBusinessTaxCredit;
            // At most one of BalanceDue and Overpayment is nonzero. With 510.00 owed and 450.00
            // deposited, BalanceDue is 60.00; with 600.00 deposited, Overpayment is 90.00; equal
            // amounts leave both at zero.
            model.Form.BalanceDue = model.Form.TotalTaxesAfterAdjustmentsAndCredits > model.Form.TotalDepositsForThisYear ? (model.Form.TotalTaxesAfterAdjustmentsAndCredits - model.Form.TotalDepositsForThisYear).RoundAway(2) : 0;
            model.Form.Overpayment = model.Form.TotalDepositsForThisYear > model.Form.TotalTaxesAfterAdjustmentsAndCredits ? (model.Form.TotalDepositsForThisYear - model.Form.TotalTaxesAfterAdjustmentsAndCredits).RoundAway(2) : 0;

            var form = new IRS943Form
            {
                NumberOfEmployeesInThePaidPeriod = EmployeesInTheFirstMonthPaid,
                TaxableSocialSecurityWages = model.Form.TaxableSocialSecurityWages,
                TaxableSocialSecurityWagesTotal = model.Form.TaxableSocialSecurityWagesTotal,
                TaxableMedicareWages = model.Form.TaxableMedicareWages,
                TaxableMedicareWagesTotal = model.Form.TaxableMedicareWagesTotal,
                TaxableAdditionalMedicareWages = model.Form.TaxableAdditionalMedicareWages,
                TaxableAdditionalMedicareWagesTotal = model.Form.TaxableAdditionalMedicareWagesTotal,
                TotalTaxesBeforeAdjustments = model.Form.TotalTaxesBeforeAdjustments,
                TotalTaxesAfterAdjustments = model.Form.TotalTaxesAfterAdjustments,
                QualifiedSmallBusinessTaxCredit = model.Form.QualifiedSmallBusinessTaxCredit,
                TotalTaxesAfterAdjustmentsAndCredits = model.Form.TotalTaxesAfterAdjustmentsAndCredits,
                CurrentYearAdjustments = model.Form.CurrentYearAdjustments,
                BalanceDue = model.Form.BalanceDue,
                Overpayment = model.Form.Overpayment,
                TotalDepositsForThisYear = model.Form.TotalDepositsForThisYear,
                ApplyToNextReturnOrReimburse = model.Form.ApplyToNextReturnOrReimburse,
                MonthlyTaxLiability = monthlyTaxLiability ?? new MonthlyTaxLiability()
            };

            return form;
        }

        /// <summary>
        /// Sets Deductions.MedicarePlus on each payroll to the part of the employee's running total
        /// that lies above MedicarePlusMinimumWageBase, taking payrolls in pay-date order. It
        /// changes the passed objects and returns the same sequence, so it must run before
        /// GetTaxableSocialSecurityWages caps and zeroes the Taxable fields summed here.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetMedicarePlusExcessOver(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var employeeIds = payrolls.Select(e => e.EmployeeId).Distinct().ToList();
            var medicarePlusMinimumWageBase = app.Payroll.Values.MedicarePlusMinimumWageBase;

            foreach (var emp in employeeIds)
            {
                var payrollsPerEmployee = payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(a => a.PayDate);
                var accumWages = 0M;
                foreach (var payroll in payrollsPerEmployee)
                {
                    // Once the running total passes the base it is pulled back to the base, so
                    // each later excess is only that payroll's own amount. With a base of 200,000,
                    // a running 190,000 plus 15,000 gives an excess of 5,000; the next 15,000
                    // starts from 200,000 and gives an excess of 15,000.
                    if (accumWages > medicarePlusMinimumWageBase)
                        accumWages = medicarePlusMinimumWageBase;

                    accumWages += payroll.Taxable.Sum() + payroll.Informational.Law324;

                    var excess = accumWages > medicarePlusMinimumWageBase ? accumWages - medicarePlusMinimumWageBase : 0M;
                    payroll.Deductions.MedicarePlus = excess;
                }
            }

            return payrolls;

        }

        /// <summary>
        /// Chooses the monthly liability schedule. If RecalcTaxLiability is clear, it returns the
        /// saved values with a freshly summed Total, or an all-default schedule when the twelve
        /// saved months add up to zero or less. If it is set, each month is taken from
        /// calculations, which must then hold at least twelve months.
        /// </summary>
        public static MonthlyTaxLiability CalculateMonthlyTaxLiability(IRS943CalculationModel calculations, IRS943Model model)
        {
            var monthlyTaxLiability = new MonthlyTaxLiability();

            if (!model.RecalcTaxLiability)
            {
                var savedCalculations = model.Form.MonthlyTaxLiability ?? new MonthlyTaxLiabilityModel();
                
                if (savedCalculations.January + savedCalculations.February + savedCalculations.March + savedCalculations.April +
                    savedCalculations.May + savedCalculations.June + savedCalculations.July + savedCalculations.August +
                    savedCalculations.September + savedCalculations.October + savedCalculations.November + savedCalculations.December > 0)
                {
                    // Total is rebuilt from the months, replacing whatever was saved; when
                    // model.Form.MonthlyTaxLiability was not null, this also updates that object.
                    savedCalculations.Total = savedCalculations.January + savedCalculations.February + savedCalculations.March + savedCalculations.April + 
                                savedCalculations.May + savedCalculations.June + savedCalculations.July + savedCalculations.August + 
                                savedCalculations.September + savedCalculations.October + savedCalculations.November + savedCalculations.December;

                    return Mapper.Map<MonthlyTaxLiability>(savedCalculations);
                }

                return monthlyTaxLiability;
            }

            // Months[0] is January, because GetNewIRS943Calculation indexes months from January of
            // the year.
            monthlyTaxLiability.January = calculations.Months[0].SumAllPercents();
            monthlyTaxLiability.February = calculations.Months[1].SumAllPercents();
            monthlyTaxLiability.March = calculations.Months[2].SumAllPercents();
            monthlyTaxLiability.April = calculations.Months[3].SumAllPercents();
            monthlyTaxLiability.May = calculations.Months[4].SumAllPercents();
            monthlyTaxLiability.June = calculations.Months[5].SumAllPercents();
            monthlyTaxLiability.July = calculations.Months[6].SumAllPercents();
            monthlyTaxLiability.August = calculations.Months[7].SumAllPercents();
            monthlyTaxLiability.September = calculations.Months[8].SumAllPercents();
            monthlyTaxLiability.October = calculations.Months[9].SumAllPercents();
            monthlyTaxLiability.November = calculations.Months[10].SumAllPercents();
            monthlyTaxLiability.December = calculations.Months[11].SumAllPercents();

            monthlyTaxLiability.Total = calculations.Months.Sum(x => x.SumAllPercents());

            return monthlyTaxLiability;
        }

        /// <summary>
        /// Works like the saved branch of CalculateMonthlyTaxLiability, except that Total is always
        /// re-added, even when the months sum to zero or less. It returns the same object, so
        /// model.Form is updated when it had one.
        /// </summary>
        public MonthlyTaxLiabilityModel CalculateMonthlyTaxLiabilityModel(IRS943Model model)
        {
            var savedCalculations = model.Form.MonthlyTaxLiability ?? new MonthlyTaxLiabilityModel();
            savedCalculations.Total = savedCalculations.January + savedCalculations.February + savedCalculations.March + savedCalculations.April +
                savedCalculations.May + savedCalculations.June + savedCalculations.July + savedCalculations.August +
                savedCalculations.September + savedCalculations.October + savedCalculations.November + savedCalculations.December;

            return savedCalculations;
        }

        /// <summary>
        /// Caps each employee's Social Security wages at SSMaximumBaseWage across their payrolls in
        /// pay-date order, rewriting the objects in place; accumWages holds the room left under the
        /// cap. Taxable.Total first receives the uncapped amount, which GetNewIRS943Calculation
        /// later uses as Medicare wages.
        /// </summary>
        public static IEnumerable<PayrollCalculationModel> GetTaxableSocialSecurityWages(IEnumerable<PayrollCalculationModel> payrolls, Application app)
        {
            var employeeIds = payrolls.Select(e => e.EmployeeId).Distinct().ToList();

            var ssMaxBaseWage = (decimal)app.Payroll.Values.SSMaximumBaseWage;

            foreach (var emp in employeeIds)
            {
                var payrollsPerEmployee = payrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(d => d.PayDate);
                var accumWages = ssMaxBaseWage;
                foreach (var payroll in payrollsPerEmployee)
                {
                    // Tips are not part of this sum, but a capped payroll has them zeroed as well.
                    var currentTaxable = payroll.Taxable.Wages + payroll.Taxable.Commissions + payroll.Taxable.Allowances +
                                         payroll.Taxable.Other + payroll.Informational.Law324;

                    payroll.Taxable.Total = currentTaxable;

                    // When a payroll reaches the remaining room, the capped amount is moved into
                    // Wages and the other parts are zeroed, so a later sum of the parts gives the
                    // capped figure. With a cap of 100,000, a 60,000 payroll leaves 40,000 of
                    // room, and the next 60,000 payroll keeps 40,000 as Wages. Each later payroll
                    // of zero or more then gets Wages 0.
                    if (currentTaxable >= accumWages)
                    {
                        payroll.Taxable.Wages = accumWages;
                        payroll.Taxable.Commissions = 0M;
                        payroll.Taxable.Allowances = 0M;
                        payroll.Taxable.Tips = 0M;
                        payroll.Taxable.Other = 0M;
                        payroll.Informational.Law324 = 0M;

                        accumWages = 0M;
                    }
                    else
                    {
                        accumWages -= currentTaxable;
                    }
                }
            }

            return payrolls;
        }

        /// <summary>
        /// Builds the month and day tax amounts for the year. Both passes run over all given
        /// payrolls before the PayDate filter, so earlier payrolls still use up the wage bases.
        /// Initialize(year) must supply twelve months with a day slot for each pay date's day.
        /// </summary>
        public static IRS943CalculationModel GetNewIRS943Calculation(IEnumerable<PayrollCalculationModel> payrolls, Application app, string companyId, int year)
        {
            var from = new DateTime(year, 1, 1);

            // The excess pass must come first, because the cap pass then rewrites the same
            // objects, and the excess has to be measured on the uncapped Taxable amounts.
            var taxableSocialSecurityWages = GetTaxableSocialSecurityWages(GetMedicarePlusExcessOver(payrolls, app), app)
                .Where(x => x.PayDate >= from);

            var calculations = IRS943CalculationModel.Initialize(year);

            foreach (var payroll in taxableSocialSecurityWages)
            {
                // Social Security uses the capped parts, Medicare uses the uncapped Taxable.Total,
                // and Additional Medicare uses the excess. A payroll capped to 40,000 of Wages,
                // with a Total of 60,000 and no excess, yields 4,960.00 and 1,740.00.
                var taxableSsn = payroll.Taxable.Wages + payroll.Taxable.Commissions + payroll.Taxable.Allowances +
                           payroll.Taxable.Other + payroll.Informational.Law324;

                var taxableSsnPer = taxableSsn * .124M;

                var taxableMedicare = payroll.Taxable.Total;

                var taxableMedicarePer = payroll.Taxable.Total * .029M;

                var taxableAddi = payroll.Deductions.MedicarePlus;
                var taxableAddiPer = payroll.Deductions.MedicarePlus * .009M;

                // from.Month is 1, so this is the zero-based month of the pay date; the summed tax
                // also goes into the slot for the pay date's day, which feeds the 943-A schedule.
                calculations.Months[payroll.PayDate.Month - from.Month].TaxableSsnWagesAmounts += taxableSsn;
                calculations.Months[payroll.PayDate.Month - from.Month].TaxableSsnWagesAmountsPercent += taxableSsnPer;
                calculations.Months[payroll.PayDate.Month - from.Month].TaxableMedicareWagesAmounts += taxableMedicare;
                calculations.Months[payroll.PayDate.Month - from.Month].TaxableMedicareWagesAmountsPercent += taxableMedicarePer;
                calculations.Months[payroll.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesAmounts += taxableAddi;
                calculations.Months[payroll.PayDate.Month - from.Month].TaxableAdditionalMedicareWagesAmountsPercent += taxableAddiPer;
                calculations.Months[payroll.PayDate.Month - from.Month].Total += taxableSsnPer + taxableMedicarePer + taxableAddiPer;
                calculations.Months[payroll.PayDate.Month - from.Month].Amounts[payroll.PayDate.Day - 1] += taxableSsnPer + taxableMedicarePer + taxableAddiPer;
            }
            // Each daily amount is rounded away from zero, and the month Total is rebuilt from the
            // rounded days, so month and year totals match the daily figures. Looping over a copy
            // lets the slots be written during the loop.
            foreach (var item in calculations.Months)
            {
                item.Total = item.Total.RoundAway(app.SystemSetup.NumberRoundDecimals);
                var i = 0;
                foreach (var amount in item.Amounts.ToList())
                {
                    item.Amounts[i] = amount.RoundAway(app.SystemSetup.NumberRoundDecimals);
                    i++;
                }
                item.Total = item.Amounts.Sum(a => a);
                // YearTotal is added onto whatever value Initialize gave it.
                calculations.YearTotal += item.Total;
            }

            return calculations;
        }

        /// <summary>
        /// Builds the 943-A daily schedule for the application year only, loading the same
        /// agricultural employees and payrolls as ReturnForm. Month totals are re-summed from the
        /// daily amounts of GetNewIRS943Calculation, and YearTotal sums every day of every month.
        /// </summary>
        public static IRS943AForm ReturnIRS943A(string companyId)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            var year = int.Parse(app.Year);
            var companies = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true }).Employees;
            var employeeIds = companies.Where(e => e.IsAgricultural)
                .Select(a => a.Id)
                .Distinct()
                .ToList();

            var data = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery
            {
                CompanyId = companyId,
                EmployeesId = employeeIds,
                Year = year,
                PayDateFrom = new DateTime(year, 1, 1),
                PayDateTo = new DateTime(year, 12, 31)
            });

            var payrolls = Mapper.Map<List<PayrollCalculationModel>>(data.Payrolls);

            var form943A = IRS943AForm.Initialize(year);
            var calculations = GetNewIRS943Calculation(payrolls, app, companyId, year);

            // index walks form943A.Months in step with calculations.Months, so the form must have
            // at least as many months.
            var index = 0;
            foreach (var month in calculations.Months)
            {
                form943A.Months[index].Amounts = month.Amounts;
                form943A.Months[index].Total = month.Amounts.Sum(a => a);
                index++;
            }
            form943A.YearTotal = calculations.Months.Sum(t => t.Amounts.Sum(s => s));

            return form943A;
        }

        /// <summary>
        /// Re-adds each of the first twelve months' daily Amounts into its Total and sums those
        /// totals into YearTotal. YearTotal starts from zero so that repeated calls do not
        /// accumulate. monthlyIndex is the same collection as model.Months, so the Total read back
        /// is the one just set.
        /// </summary>
        public IRS943AFormModel CalculateIRS943AFormModel(IRS943AFormModel model)
        {
            var monthlyIndex = model.Months;

            model.YearTotal = 0M;
            for (int i = 0; i < 12; i++)
            {
                model.Months[i].Total = monthlyIndex[i].Amounts.Sum();
                model.YearTotal += monthlyIndex[i].Total;
            }

            return model;
        }
    }
}
