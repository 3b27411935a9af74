/*
 * Builds the Christmas bonus reports for one company over a window running from October 1 of the
 * year before app.Year through September 30 of app.Year. CalculateNumberOfEmployees returns only
 * header data: a head count, the due date and a fiscal-year label. ChristmasBonusEmployeeReport
 * reads the company's bonus settings, all employees and their payrolls in that window. For each
 * employee who has payroll and belongs to the requested group (Law 4 or regular), it produces one
 * row with the bonus, deductions and net amount. The private helpers receive the period pay sums;
 * whether pay fell only in October–December, only in January–September, or in both decides which
 * floor amount applies.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;
using simplyCQRS;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using System;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateChristmasBonus
    {
        /// <summary>
        /// Counts distinct employees with any payroll in the window, inactive ones included because
        /// IncludeInactives is true. app.Year is a string, and int.Parse throws if it is not
        /// numeric.
        /// </summary>
        public ChristmasBonusReportModel CalculateNumberOfEmployees(string companyId)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
            var employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true }).Employees;
            var employeesIds = employees.Select(x => x.Id).ToList();
            // For app.Year "2022", the window runs from 2021-10-01 to 2022-09-30.
            var payrolls = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(
                new PayrollsByEmployeesIdsByPayDateQuery
                {
                    CompanyId = companyId,
                    EmployeesIds = employeesIds,
                    PayDateFrom = new DateTime(int.Parse(app.Year) - 1, 10, 1),
                    PayDateTo = new DateTime(int.Parse(app.Year), 9, 30)
                }).Payrolls;
            // An employee with several payrolls is counted once.
            var totalEmployees = payrolls.Select(s => s.EmployeeId).Distinct().Count();


            // The "/" in a custom .NET format is the current culture's date separator, so under an
            // invariant or US culture this gives "12/15/2022".
            var christmasDate = new DateTime(int.Parse(app.Year), 12, 15).ToString("MM/dd/yyyy");
            // Joins the year before app.Year and app.Year with " - ".
            var fiscalYear = $"{app.Year.ToNumericId() - 1}{" - "}{app.Year}";

            return new ChristmasBonusReportModel
            {
                NumberOfEmployees = totalEmployees,
                CompanyId = company.Id,
                EIN = company.EIN,
                Year = int.Parse(app.Year),
                CompanyName = company.Name,
                DueDate = christmasDate,
                FiscalYear = fiscalYear
            };
        }

        /// <summary>
        /// isLaw4Report picks the group: only NewEmployeeAct4 employees when true, only the others
        /// when false. app is passed in by the caller rather than queried here.
        /// company.AnnualInformation must not be null, because it is read directly.
        /// </summary>
        public List<ChristmasBonusEmployeeReport> ChristmasBonusEmployeeReport(string companyId, Application app, bool isLaw4Report = false)
        {
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

            if (company.AnnualInformation.ChristmasBonus == null)
                return new List<ChristmasBonusEmployeeReport>(); // this is an early exit

            var employeeResult = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true });
            var employeeIds = employeeResult.Employees.Select(x => x.Id).ToList();

            var payrollResult = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(
                new PayrollsByEmployeesIdsByPayDateQuery
                {
                    CompanyId = companyId,
                    EmployeesIds = employeeIds,
                    PayDateFrom = new DateTime(int.Parse(app.Year) - 1, 10, 1),
                    PayDateTo = new DateTime(int.Parse(app.Year), 9, 30)
                });

            var result = new List<ChristmasBonusEmployeeReport>();

            var activeEmps = employeeResult.Employees.Where(e => !e.IsInactive).Select(x => x.Id).ToList();

            // Unlike CalculateNumberOfEmployees, this count takes only active employees with
            // payroll in the window; it drives the over-15 rule in CalculateBonusForRegular.
            var totalEmployees = payrollResult.Payrolls
                .Where(e => e.EmployeeId.In(activeEmps))
                .Select(s => s.EmployeeId).Distinct().Count();

            // Copies the five configured settings into one object that the helpers read.
            var xmasB = new ChristmasBonus()
            {
                BonusSalaryLimit = company.AnnualInformation.ChristmasBonus.BonusSalaryLimit,
                BonusPct = company.AnnualInformation.ChristmasBonus.BonusPct,
                BonusWithPct = company.AnnualInformation.ChristmasBonus.BonusWithPct,
                Include700 = company.AnnualInformation.ChristmasBonus.Include700,
                Submitted = company.AnnualInformation.ChristmasBonus.Submitted
            };

            // Half of the disability percentage, turned into a fraction: 0.6 becomes 0.003. A
            // missing or zero percentage gives 0, so no discount is taken.
            var discountVacationTaxExemptionPercentage = company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null && company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage != 0m
                ? (company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2) / 100
                : 0m;

            // Floors that are compared against an employee's total pay. The Law4 pair serves the
            // Law 4 report and the other pair serves regular employees; within each pair, the N
            // value applies once there is any January–September pay. The leading zeros do not
            // change the value 9787.50.
            var minimumWageFloorLaw4 = 009787.50M;
            var minimumWageFloor = 5075.00M;
            var minimumWageFloorLaw4N = 11475.00M;
            var minimumWageFloorN = 5950.00M;

            // Inactive employees are included, so they still get a row if they had payroll; rows
            // are sorted by last name joined to first name.
            foreach (var employee in employeeResult.Employees.OrderBy(o => o.LastName + o.FirstName).ToList())
            {
                // Exempt when the W2PR exempt code contains "E" in either case; a null W2PR or
                // code means not exempt. Exemption only zeroes income tax.
                var isEmployeeExempt = employee.W2PR?.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E");

                var payrolls = payrollResult.Payrolls.Where(x => x.EmployeeId == employee.Id).ToList();
                // Employees with no payroll in the window get no row.
                if (payrolls.Count == 0)
                    continue;
                // After these two skips, employee.NewEmployeeAct4 always equals isLaw4Report, so
                // the branch at 112 follows the report type.
                if (isLaw4Report && !employee.NewEmployeeAct4)
                    continue;
                if (!isLaw4Report && employee.NewEmployeeAct4)
                    continue;

                // Pay for one payroll is the sum of its Taxable amounts plus Informational.Law324;
                // the same formula is used for every sum below.
                var totalTax = payrolls.Sum(x => x.Taxable.Sum() + x.Informational.Law324);
                // These ranges are derived from app.Year: October–December of the prior year and
                // January–September of the application year.
                var totalTax2021October1ToDecember31 = payrolls.Where(x => x.PayDate >= new DateTime(int.Parse(app.Year) - 1, 10, 1) && x.PayDate <= new DateTime(int.Parse(app.Year) - 1, 12, 31)).Sum(x => x.Taxable.Sum() + x.Informational.Law324);
                var totalTaxOn2022January1ToSeptember30 = payrolls.Where(x => x.PayDate >= new DateTime(int.Parse(app.Year), 1, 1) && x.PayDate <= new DateTime(int.Parse(app.Year), 9, 30)).Sum(x => x.Taxable.Sum() + x.Informational.Law324);

                var calculateBonus = default(decimal);
                if (isLaw4Report && employee.NewEmployeeAct4)
                {
                    calculateBonus = CalculateBonusForLaw4(xmasB, minimumWageFloorLaw4, minimumWageFloorLaw4N, totalTax, totalTax2021October1ToDecember31, totalTaxOn2022January1ToSeptember30);
                }
                else
                {
                    calculateBonus = CalculateBonusForRegular(xmasB, minimumWageFloor, minimumWageFloorN, totalTax, totalTax2021October1ToDecember31, totalTaxOn2022January1ToSeptember30, totalEmployees);
                }

                // True when total pay is at or below the floor that applies; false when neither
                // period has positive pay.
                var hasWorkedLessThan = HasWorkedLessThan(isLaw4Report, employee.NewEmployeeAct4, totalTax, totalTax2021October1ToDecember31, totalTaxOn2022January1ToSeptember30, minimumWageFloorLaw4, minimumWageFloorLaw4N, minimumWageFloor, minimumWageFloorN);

                // When January–September pay exceeds the Social Security wage base, only Medicare
                // is taken. Otherwise both are taken: a 600 bonus at 6.2% and 1.45% gives 37.20 +
                // 8.70 = 45.90.
                var fica = totalTaxOn2022January1ToSeptember30 > (decimal)app.Payroll.Values.SSMaximumBaseWage ? calculateBonus * (app.Payroll.Values.MedicarePercentage / 100) : calculateBonus * (app.Payroll.Values.EmployeeSSPercentage / 100) + calculateBonus * (app.Payroll.Values.MedicarePercentage / 100);

                // Applies only to employees who are neither shareholders nor household, whose
                // total pay is at most 9000, and who are either regular or have a chauffeur TypeId
                // that is null or not 1. Chauffeur is read only when IsRegular is false. For
                // example, 600 × 0.003 = 1.80.
                var discountVacationTax = !employee.IsShareholder && !employee.IsHousehold && (employee.IsRegular || (employee.Chauffeur.TypeId.HasValue ? employee.Chauffeur.TypeId.Value != 1 : employee.Chauffeur.TypeId == null)) && totalTax <= 9000m
                    ? calculateBonus * discountVacationTaxExemptionPercentage
                    : 0.00m;

                // BonusWithPct is a percentage: 10 withholds 60 from a 600 bonus.
                var incTax = calculateBonus * (xmasB.BonusWithPct / 100);

                if (isEmployeeExempt)
                {
                    incTax = default(decimal);
                }

                // Net is worked out from unrounded amounts, and each amount is rounded separately
                // below.
                var netBonus = calculateBonus - fica - discountVacationTax - incTax;

                // Gives "LAST, FIRST MIDDLE"; trimming removes the trailing space when MiddleName
                // is empty. A second last name that is not blank is placed after the last name.
                var employeeName = $"{employee.LastName}, {employee.FirstName} {employee.MiddleName}".TrimStart().TrimEnd();
                if (employee.SecondLastName != null && employee.SecondLastName.TrimStart() != "")
                    employeeName = $"{employee.LastName} {employee.SecondLastName}, {employee.FirstName} {employee.MiddleName}".TrimStart().TrimEnd();

                // TaxableQ4 takes the prior calendar year, which within the window means
                // October–December. Q1 to Q3 filter by month only, because months 1–9 in the
                // window all fall in app.Year.
                result.Add(new ChristmasBonusEmployeeReport
                {
                    CompanyName = company.Name,
                    EIN = company.EIN,
                    EmployeeName = employeeName.ToUpper(),
                    SSN = employee.SSN,
                    EmployeeNo = employee.EmployeeNo,
                    ExemptCode = isEmployeeExempt ? "E" : string.Empty,
                    TaxableQ4 = payrolls.Where(p => p.PayDate.Year == int.Parse(app.Year)-1).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    TaxableQ1 = payrolls.Where(s => s.PayDate.Month >= 1 && s.PayDate.Month <= 3).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    TaxableQ2 = payrolls.Where(s => s.PayDate.Month >= 4 && s.PayDate.Month <= 6).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    TaxableQ3 = payrolls.Where(s => s.PayDate.Month >= 7 && s.PayDate.Month <= 9).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    Taxable = totalTax,
                    Bonus = calculateBonus.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    IncTax = incTax.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    FICA = fica.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    Dis = discountVacationTax.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    NetBonus = netBonus.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    AppYear = int.Parse(app.Year),
                    HasWorkedLessThan = hasWorkedLessThan,
                    IsInactive = employee.IsInactive,
                    NewEmployeeAct4 = employee.NewEmployeeAct4
                });
            }

            return result;
        }

        /// <summary>
        /// Raises the configured rate to at least 6 when there are more than 15 employees, and to
        /// at least 3 otherwise, and raises the salary limit to at least 10000. The base bonus is
        /// limit × rate, or 0 when pay is under the limit and Include700 is off. Example at 3% with
        /// January–September pay: pay 8000 gives base 0, then 8000 &gt; 5950 gives 240; pay 5000
        /// gives 0; pay 5000 with Include700 gives base 300, then 5000 ≤ 5950 gives 150.
        /// </summary>
        private static decimal CalculateBonusForRegular(ChristmasBonus xmasB, decimal minimumWageFloor, decimal newMinimumWageFloor, decimal totalTax, decimal totalTax2021October1ToDecember31, decimal totalTaxOn2022January1ToSeptember30, int totalEmployees)
        {
            var xmasBonusPct = xmasB.BonusPct;
            var xmasBonusSalaryLimit = xmasB.BonusSalaryLimit;

            // The check reads the configured BonusPct: 16 employees at a configured 4 gives 6.
            if (totalEmployees > 15 && xmasB.BonusPct < 6)
            {
                xmasBonusPct = 6;
            }

            if (xmasBonusPct < 3)
            {
                xmasBonusPct = 3;
            }

            // A configured limit of 8000 becomes 10000.
            if (xmasB.BonusSalaryLimit < 10000)
            {
                xmasBonusSalaryLimit = 10000;
            }

            var bonusSalaryLimit = xmasBonusSalaryLimit * (xmasBonusPct / 100);
            var totalTaxMoreThanLimit = totalTax * (xmasBonusPct / 100);
            var bonus = totalTax < xmasBonusSalaryLimit && !xmasB.Include700 ? 0 : bonusSalaryLimit;

            // The three branches are mutually exclusive; when neither period has positive pay, the
            // base bonus is returned.
            if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 <= 0)
            {
                bonus = totalTax < xmasBonusSalaryLimit && totalTax > minimumWageFloor ? totalTaxMoreThanLimit : bonus;

                if (xmasB.Include700)
                {
                    bonus = Include700Bonus(totalTax, minimumWageFloor, totalTaxMoreThanLimit, bonus);
                }
            }

            if (totalTax2021October1ToDecember31 <= 0 && totalTaxOn2022January1ToSeptember30 > 0)
            {
                bonus = totalTax < xmasBonusSalaryLimit && totalTax > newMinimumWageFloor ? totalTaxMoreThanLimit : bonus;

                if (xmasB.Include700)
                {
                    bonus = Include700Bonus(totalTax, newMinimumWageFloor, totalTaxMoreThanLimit, bonus);
                }
            }

            if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 > 0)
            {
                bonus = totalTax < xmasBonusSalaryLimit && totalTax > newMinimumWageFloor ? totalTaxMoreThanLimit : bonus;

                if (xmasB.Include700)
                {
                    bonus = Include700Bonus(totalTax, newMinimumWageFloor, totalTaxMoreThanLimit, bonus);
                }
            }

            return bonus;
        }

        /// <summary>
        /// Returns the rate-of-pay amount when pay is at or below the floor, otherwise the bonus
        /// passed in; for example, pay 8000 against 5950 keeps 240.
        /// </summary>
        private static decimal Include700Bonus(decimal totalTax, decimal minimumWageFloor, decimal bonusTotal, decimal bonus)
        {
            return totalTax <= minimumWageFloor ? bonusTotal : bonus;
        }

        /// <summary>
        /// Uses the same choice of floor as the bonus helpers. A Law 4 employee with no positive
        /// period pay falls through to the regular checks, which also fail, so the result is false.
        /// </summary>
        private static bool HasWorkedLessThan(bool isLaw4Report, bool newEmployeeAct4, decimal totalTax, decimal totalTax2021October1ToDecember31, decimal totalTaxOn2022January1ToSeptember30, decimal minimumWageFloorLaw4, decimal newMinimumWageFloorLaw4, decimal minimumWageFloor, decimal newMinimumWageFloor)
        {
            if (isLaw4Report && newEmployeeAct4)
            {
                if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 <= 0)
                {
                    return totalTax <= minimumWageFloorLaw4;
                }
                if (totalTax2021October1ToDecember31 <= 0 && totalTaxOn2022January1ToSeptember30 > 0)
                {
                    return totalTax <= newMinimumWageFloorLaw4;
                }
                if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 > 0)
                {
                    return totalTax <= newMinimumWageFloorLaw4;
                }
            }

            if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 <= 0)
            {
                return totalTax <= minimumWageFloor;
            }

            if (totalTax2021October1ToDecember31 <= 0 && totalTaxOn2022January1ToSeptember30 > 0)
            {
                return totalTax <= newMinimumWageFloor;
            }

            if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 > 0)
            {
                return totalTax <= newMinimumWageFloor;
            }

            return false;
        }

        /// <summary>
        /// The Law 4 bonus is the configured rate on all pay, with no minimum rate, once pay
        /// exceeds the floor or Include700 is set. It is then capped at the same rate of
        /// BonusSalaryLimit.
        /// </summary>
        private static decimal CalculateBonusForLaw4(ChristmasBonus xmasB, decimal minimumWageFloorLaw4, decimal newMinimumWageFloorLaw4, decimal totalTax, decimal totalTax2021October1ToDecember31, decimal totalTaxOn2022January1ToSeptember30)
        {
            // Starting at zero means that pay in neither period gives no bonus.
            var bonus = default(decimal);

            if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 <= 0)
            {
                bonus = totalTax > minimumWageFloorLaw4 || xmasB.Include700 ? totalTax * (xmasB.BonusPct / 100) : 0;
            }

            if (totalTax2021October1ToDecember31 <= 0 && totalTaxOn2022January1ToSeptember30 > 0)
            {
                bonus = totalTax > newMinimumWageFloorLaw4 || xmasB.Include700 ? totalTax * (xmasB.BonusPct / 100) : 0;
            }

            if (totalTax2021October1ToDecember31 > 0 && totalTaxOn2022January1ToSeptember30 > 0)
            {
                bonus = totalTax > newMinimumWageFloorLaw4 || xmasB.Include700 ? totalTax * (xmasB.BonusPct / 100) : bonus;
            }

            // BonusSalaryLimit is used as configured, with no 10000 minimum. At 2% with a 10000
            // limit the cap is 200, so pay of 15000 gives 300, which is cut to 200.
            var maxBonus = xmasB.BonusSalaryLimit * (xmasB.BonusPct / 100);
            bonus = bonus > maxBonus ? maxBonus : bonus;

            return bonus;
        }
    }
}
