/*
 * Builds a company's Christmas bonus summary and a per-employee Christmas bonus report from
 * payroll data. Both public methods query the bus for the application, the company, its employees
 * and their payrolls dated from October 1 of the year before the application year to September 30
 * of that year. They count distinct active employees paid in that window, and the two private
 * helpers use the count to set the bonus percentage floor: 3 for 15 or fewer employees, 6 for
 * more. The report method then derives each paid employee's bonus from subject wages and subtracts
 * FICA, disability and income tax withholding. Both helpers change the company's own
 * ChristmasBonus object when it exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Utils.Extensions;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay16.Infrastructure.Calculations
{
    /// <summary>
    /// Has no fields; every call reads fresh data through the static Bus queries.
    /// </summary>
    public class CalculateChristmasBonus
    {
        /// <summary>
        /// Produces the company-level summary. The bonus settings come from
        /// SetChristmasBonusOnLoadModule, so the stored bonus percentage is replaced by the 3 or 6
        /// floor.
        /// </summary>
        public ChristmasBonusReportModel CalculateNumberOfEmployees(string companyId)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId.ToNumericId() });
            var empResult = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId });
            var employeesIds = empResult.Employees.Select(x => x.Id).ToList();
            // Application.Year is parsed as an integer; for a year of "2023" the window runs from
            // 2022-10-01 to 2023-09-30.
            var payrollQuery = new PayrollsByEmployeesIdsByPayDateQuery
            {
                CompanyId = companyId,
                EmployeesIds = employeesIds,
                PayDateFrom = new DateTime(int.Parse(application.Year) - 1, 10, 1),
                PayDateTo = new DateTime(int.Parse(application.Year), 9, 30)
            };
            var payrolls = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(payrollQuery);

            var activeEmps = empResult.Employees
                .Where(e => e.IsInactive == false)
                .Select(x => x.Id).ToList();
            // This active-and-paid count sets the percentage floor, while nEmps below counts every
            // distinct employee with payroll in the window and is what the report shows as
            // NumberOfEmployees.
            var nEmpsCount = payrolls.Payrolls.Where(e => e.EmployeeId.In(activeEmps))
                .Select(s => s.EmployeeId).Distinct().Count();
            var nEmps = payrolls.Payrolls.Select(s => s.EmployeeId).Distinct().Count();

            var xmasBonus = SetChristmasBonusOnLoadModule(nEmpsCount, company.AnnualInformation.ChristmasBonus);

            // The due date is December 15 of the application year, e.g. 12/15/2023.
            var dueDate = new DateTime(int.Parse(application.Year), 12, 15).ToString("MM/dd/yyyy");
            // Gives text such as "2022 - 2023": ToNumericId of the year minus one, a spaced dash,
            // then the year string.
            var fscYear = string.Format("{0}{1}{2}", application.Year.ToNumericId() - 1, " - ", application.Year);
            return new ChristmasBonusReportModel
                {
                    NumberOfEmployees   = nEmps,
                    CompanyId           = company.Id,
                    EIN                 = company.EIN,
                    Year                = Int32.Parse(application.Year),
                    CompanyName         = company.Name,
                    BonusSalaryLimit    = xmasBonus.BonusSalaryLimit,
                    WorkedLessThan700   = xmasBonus.Include700,
                    PercentWithholding  = xmasBonus.BonusWithPct,
                    Submitted           = xmasBonus.Submitted,
                    PercentBonus        = xmasBonus.BonusPct,
                    DueDate             = dueDate,
                    FiscalYear          = fscYear
                };
        }

        /// <summary>
        /// Returns one row per employee with payroll in the window, inactive employees included,
        /// ordered by last name then first name. Unlike the summary, SetChristmasBonus keeps a
        /// stored percentage that is higher than the floor.
        /// </summary>
        public List<ChristmasBonusEmployeeReport> ChristmasBonusEmployeeReport(string companyId, Application app)
        {
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId.ToNumericId() });
            var empResult = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true });
            var employeesIds = empResult.Employees.Select(x => x.Id).ToList();
            var payrollQuery = new PayrollsByEmployeesIdsByPayDateQuery
            {
                CompanyId = companyId,
                EmployeesIds = employeesIds,
                PayDateFrom = new DateTime(int.Parse(app.Year) - 1, 10, 1),
                PayDateTo = new DateTime(int.Parse(app.Year), 9, 30)
            };
            var payrolls = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(payrollQuery);

            var result = new List<ChristmasBonusEmployeeReport>();

            var activeEmps = empResult.Employees
                .Where(e => e.IsInactive == false)
                .Select(x => x.Id).ToList();
            var nEmps = payrolls.Payrolls.Where(e => e.EmployeeId.In(activeEmps))
                .Select(s => s.EmployeeId).Distinct().Count();

            var xmasBonus = SetChristmasBonus(nEmps, company.AnnualInformation.ChristmasBonus);

            // Half of the company disability rate, turned into a fraction: a rate of 0.6 gives
            // 0.003. A missing or zero rate gives 0, so no disability is withheld.
            var pctEmp = company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null &&
                         company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage != 0
                             ? company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.
                                   DisabilityPercentage / 2 / 100
                             : 0;

            foreach (var emp in empResult.Employees.OrderBy(o => o.LastName + o.FirstName))
            {
                // Any exempt code containing E or e, in any position, marks the employee exempt
                // from income tax withholding.
                var hasExemptCode = emp.W2PR != null && emp.W2PR.ExemptCode != null &&
                                    emp.W2PR.ExemptCode.ToUpper().Contains("E");
                var pyr =
                    payrolls.Payrolls.Where(
                        x =>
                        x.EmployeeId == emp.Id)
                            .ToList();
                // Employees without payroll in the window get no row.
                if (pyr.Count == 0)
                {
                    continue;
                }
                // Subject wages are the sum of each payroll's taxable amounts plus its Law324
                // informational amount.
                var csubj = pyr.Sum(x => x.Taxable.Sum() + x.Informational.Law324);
                var hasWorkedLessThan700 = csubj <= 5075.00m;
                // Each step can override the one before. With a limit of 10000 and 3%: wages of
                // 12000 give 300 (the limit times the rate). Wages of 8000 give 240, because the
                // second step applies the rate to wages between 5075 and the limit. Wages of 4000
                // give 120 only when Include700 is set, and 0 otherwise.
                var bonusBase = csubj < xmasBonus.BonusSalaryLimit && !xmasBonus.Include700 ? 0 : xmasBonus.BonusSalaryLimit * (xmasBonus.BonusPct/ 100);
                bonusBase = csubj < xmasBonus.BonusSalaryLimit && csubj > 5075.00m ? csubj * (xmasBonus.BonusPct/ 100) : bonusBase;
                bonusBase = xmasBonus.Include700 && csubj <= 5075.00m ? csubj * (xmasBonus.BonusPct/ 100) : bonusBase;

                // FICA applies the Social Security and Medicare employee rates to the bonus base.
                var fica = bonusBase * (app.Payroll.Values.EmployeeSSPercentage / 100) + bonusBase * (app.Payroll.Values.MedicarePercentage / 100);
                // Disability is withheld only when the employee is neither a shareholder nor
                // household staff, is regular or a chauffeur whose type is not Temporero or is
                // unset, and has subject wages of 9000 or less.
                var dis = !emp.IsShareholder && !emp.IsHousehold &&
                          (emp.IsRegular || (emp.Chauffeur.TypeId.HasValue ? emp.Chauffeur.TypeId.Value != (int) EnumChauffeurType.Temporero : !emp.Chauffeur.TypeId.HasValue)) && csubj <= 9000 ? bonusBase * pctEmp : 0;
                var incTax = bonusBase * (xmasBonus.BonusWithPct / 100);
                if (hasExemptCode)
                {
                    incTax = 0;
                }

                // Net pay uses the unrounded amounts, so the rounded NetBonus can differ by a cent
                // from the rounded parts.
                var payNet = bonusBase - fica - dis - incTax;

                // Name format is "Last, First Middle"; a non-blank second last name changes it to
                // "Last Second, First Middle".
                var strName =
                    string.Format("{0}, {1} {2}", emp.LastName, emp.FirstName, emp.MiddleName).
                        TrimStart().TrimEnd();
                if (emp.SecondLastName != null && emp.SecondLastName.TrimStart() != "")
                {
                    strName =
                        string.Format("{0} {1}, {2} {3}", emp.LastName, emp.SecondLastName, emp.FirstName, emp.MiddleName).
                            TrimStart().TrimEnd();
                }

                // Q4 sums payrolls dated in the prior calendar year, which within this window
                // means October to December. Q1 to Q3 group by month. Taxable stays unrounded,
                // while the money fields are rounded to the configured number of decimals.
                result.Add(new ChristmasBonusEmployeeReport
                    {
                        CompanyName = company.Name,
                        EIN = company.EIN,
                        EmployeeName = strName.ToUpper(),
                        SSN = emp.SSN,
                        EmployeeNo = emp.EmployeeNo,
                        ExemptCode = hasExemptCode ? "E" : string.Empty,
                        TaxableQ4 = pyr.Where(s => s.PayDate.Year == (int.Parse(app.Year) - 1)).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                        TaxableQ1 = pyr.Where(s => s.PayDate.Month >= 1 && s.PayDate.Month <= 3).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                        TaxableQ2 = pyr.Where(s => s.PayDate.Month >= 4 && s.PayDate.Month <= 6).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                        TaxableQ3 = pyr.Where(s => s.PayDate.Month >= 7 && s.PayDate.Month <= 9).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                        Taxable = csubj,
                        Bonus = bonusBase.RoundAway(app.SystemSetup.NumberRoundDecimals),
                        IncTax = incTax.RoundAway(app.SystemSetup.NumberRoundDecimals),
                        FICA = fica.RoundAway(app.SystemSetup.NumberRoundDecimals),
                        Dis = dis.RoundAway(app.SystemSetup.NumberRoundDecimals),
                        NetBonus = payNet.RoundAway(app.SystemSetup.NumberRoundDecimals),
                        AppYear = int.Parse(app.Year),
                        HasWorkedLessThan700 = hasWorkedLessThan700,
                        IsInactive = emp.IsInactive
                    });
            }

            return result;
        }

        /// <summary>
        /// Returns the given object after changing it: a missing setting becomes a new one, the
        /// salary limit is raised to at least 10000, and BonusPct is raised to 3 or 6 only if it is
        /// lower. A stored 5% with 20 employees becomes 6; a stored 8% stays 8.
        /// </summary>
        private ChristmasBonus SetChristmasBonus(int numberOfActiveEmps, ChristmasBonus xmasBonus)
        {
            xmasBonus = xmasBonus ?? new ChristmasBonus() {BonusSalaryLimit = 10000m};

            if (xmasBonus.BonusSalaryLimit < 10000m)
            {
                xmasBonus.BonusSalaryLimit = 10000m;
            }
            if (numberOfActiveEmps <= 15)
            {
                xmasBonus.BonusPct = xmasBonus.BonusPct < 3 ? 3 : xmasBonus.BonusPct;
            }
            else
            {
                xmasBonus.BonusPct = xmasBonus.BonusPct < 6 ? 6 : xmasBonus.BonusPct;
            }

            return xmasBonus;
        }

        /// <summary>
        /// Same limit rules as SetChristmasBonus, but BonusPct is always overwritten with exactly 3
        /// or 6, so a stored 8% becomes 6 for more than 15 employees.
        /// </summary>
        private ChristmasBonus SetChristmasBonusOnLoadModule(int numberOfActiveEmps, ChristmasBonus xmasBonus)
        {
            xmasBonus = xmasBonus ?? new ChristmasBonus() {BonusSalaryLimit = 10000m};

            if (xmasBonus.BonusSalaryLimit < 10000m)
            {
                xmasBonus.BonusSalaryLimit = 10000m;
            }

            xmasBonus.BonusPct = numberOfActiveEmps <= 15 ? 3 : 6;

            return xmasBonus;
        }
    }
}
