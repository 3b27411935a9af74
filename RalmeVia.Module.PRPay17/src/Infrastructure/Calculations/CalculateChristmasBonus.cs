/*
 * Builds Christmas bonus figures for one company from payrolls paid between October 1 of the year
 * before the application year and September 30 of the application year. One method counts distinct
 * employees paid in that window and packs company data, a December 15 due date and a fiscal-year
 * label into a report model. The other reads the company's bonus settings and the same payroll
 * window, picks a regular or NewEmployeeAct4 formula per employee, derives Social Security,
 * Medicare, disability and income tax withholding, and returns one report row per employee. All
 * data is fetched through Bus.Query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client.Linq;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    public class CalculateChristmasBonus
    {
        #region Christmas Calculation

        /// <summary>
        /// Counts every employee, active or inactive, who had at least one payroll in the bonus
        /// window.
        /// </summary>
        public ChristmasBonusReportModel CalculateNumberOfEmployees(string companyId)
        {
            var application = Bus.Query(new ApplicationQuery());
            var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
            var employees = Bus.Query(new EmployeesAllFromCompanyIdQuery() { CompanyId = companyId, IncludeInactives = true}).Employees;
            // Due date is December 15 of the application year; Year "2023" gives "12/15/2023".
            string str = new DateTime(int.Parse(application.Year), 12, 15).ToString("MM/dd/yyyy");
            var empIds = employees.Select(x => x.Id).ToList();
            // Window runs from October 1 of the prior year to September 30; for 2023 that is
            // 10/01/2022 through 09/30/2023.
            var payrolls =
                Bus.Query(new PayrollsByEmployeesIdsByPayDateQuery()
                {
                    CompanyId = companyId,
                    EmployeesIds = empIds,
                    PayDateFrom = new DateTime(int.Parse(application.Year) - 1, 10, 1),
                    PayDateTo = new DateTime(int.Parse(application.Year), 9, 30)
                }).Payrolls;
            // Distinct keeps an employee with many payrolls to one count.
            var numEmployees = payrolls.Select(s => s.EmployeeId).Distinct().Count();

            string fiscalYear =
                (application.Year.ToNumericId() - 1).ToString() + " - " +
                application.Year;

            return new ChristmasBonusReportModel
            {
                NumberOfEmployees = numEmployees,
                CompanyId = company.Id,
                EIN = company.EIN,
                Year = int.Parse(application.Year),
                CompanyName = company.Name,
                DueDate = str,
                FiscalYear = fiscalYear,
            };
        }
        #endregion
        #region Christmas bonus employee report.
        /// <summary> Gets the Christmas bonus payroll report.
        ///  </summary>
        /// <param name="companyId">the company id.</param>
        /// <param name="app">Application settings.</param>
        /// <param name="isLaw4Report">is Law 4 Report</param>
        /// <returns> Returns a list of ChristmasBonusEmployeeReport objects. </returns>
        public List<ChristmasBonusEmployeeReport> ChristmasBonusEmployeeReport(string companyId, Application app, bool isLaw4Report = false)
        {
            var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
            // Without bonus settings no rows are produced.
            if (company.AnnualInformation.ChristmasBonus == null) 
                return new List<ChristmasBonusEmployeeReport>();

            var employees = Bus.Query(new EmployeesAllFromCompanyIdQuery() { CompanyId = companyId, IncludeInactives = true});

            var empIds = employees.Employees.Select(x => x.Id).ToList();
            var payrolls =
                Bus.Query(new PayrollsByEmployeesIdsByPayDateQuery()
                {
                    CompanyId = companyId,
                    EmployeesIds = empIds,
                    PayDateFrom = new DateTime(int.Parse(app.Year) - 1, 10, 1),
                    PayDateTo = new DateTime(int.Parse(app.Year), 9, 30)
                });

            var xmasReportList = new List<ChristmasBonusEmployeeReport>();
            // basePayroll counts active employees paid in the prior calendar year, which is only
            // the October to December part of the window. This count alone decides the
            // more-than-15 rule in CalculateBonusForRegular.
            var activeEmps = employees.Employees.Where(e => e.IsInactive == false).Select(x => x.Id).ToList();
            var activeUnion = payrolls.Payrolls.Where(e => e.EmployeeId.In(activeEmps));
            var basePayroll = activeUnion.Where(s => s.PayDate.Year == int.Parse(app.Year) - 1).Select(s => s.EmployeeId).Distinct().Count();
            var xmasB = new ChristmasBonus()
            {
                BonusSalaryLimit = company.AnnualInformation.ChristmasBonus.BonusSalaryLimit,
                BonusPct = company.AnnualInformation.ChristmasBonus.BonusPct,
                BonusWithPct = company.AnnualInformation.ChristmasBonus.BonusWithPct,
                Include700 = company.AnnualInformation.ChristmasBonus.Include700,
                Submitted = company.AnnualInformation.ChristmasBonus.Submitted
            };
            // Uses half of DisabilityPercentage as a fraction; 0.6 becomes 0.003. A missing record
            // or zero gives 0.
            var disabilityPct = company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null && company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage != 0 
                ? (company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2)/ 100 : 0.0M;
            // Taxable floors for the Law 4 and regular formulas; they also set HasWorkedLessThan.
            decimal minimumWageFloorLaw4 = 9787.50M;
            decimal minimumWageFloor = 5075.00M;

            foreach (var employee in employees.Employees.OrderBy(o => o.LastName + o.FirstName))
            {
                // An ExemptCode containing "E" in any case zeroes income tax below.
                var ex = employee.W2PR != null && employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E");
                var lp = payrolls.Payrolls.Where(x => x.EmployeeId == employee.Id).ToList();
                // Employees with no payroll in the window get no row.
                if(lp.Count == 0) continue;

                // The Law 4 report keeps only NewEmployeeAct4 employees and the regular report
                // keeps only the others, so the branch at the bonus step follows isLaw4Report
                // alone.
                if (isLaw4Report && !employee.NewEmployeeAct4)
                {
                    continue;
                }
                if (!isLaw4Report && employee.NewEmployeeAct4)
                {
                    continue;
                }

                // Taxable sums every taxable bucket plus Law324 over all payrolls in the window.
                var taxable = lp.Sum(x => x.Taxable.Sum() + x.Informational.Law324);

                decimal totalBonus = 0.0M;
                if (isLaw4Report && employee.NewEmployeeAct4)
                {
                    totalBonus = CalculateBonusForLaw4(xmasB, minimumWageFloorLaw4, taxable);
                }
                else
                {
                    totalBonus = CalculateBonusForRegular(xmasB, minimumWageFloor, taxable, basePayroll);
                }
                

                bool workedLessThan = isLaw4Report && employee.NewEmployeeAct4 ? taxable <= minimumWageFloorLaw4 : taxable <= minimumWageFloor;


                // Social Security and Medicare are percentages of the unrounded bonus, taken from
                // the application payroll values.
                var employeeSSPct = totalBonus * (app.Payroll.Values.EmployeeSSPercentage / 100);
                var medicare = totalBonus * (app.Payroll.Values.MedicarePercentage / 100);
                var fica = employeeSSPct + medicare;
                // Disability applies only to non-shareholder, non-household employees with taxable
                // up to 9000 who are regular or whose Chauffeur TypeId is not 1. Chauffeur is read
                // only when IsRegular is false.
                var disab = !employee.IsShareholder && !employee.IsHousehold 
                    && (employee.IsRegular || employee.Chauffeur.TypeId != 1) 
                    && taxable <= 9000 ? totalBonus * disabilityPct : 0.0M;
                var incomeTax = totalBonus * (xmasB.BonusWithPct / 100);
                if (ex)
                {
                    incomeTax = 0.0M;
                }

                // Net is computed from unrounded parts and rounded on its own, so the rounded
                // parts may differ from the rounded net by a cent.
                var netBonus = totalBonus - fica - disab - incomeTax;
                // Gives "Last, First Middle" trimmed; with a non-blank second last name it becomes
                // "Last Second, First Middle".
                string employeeName = string.Format("{0}, {1} {2}", employee.LastName, employee.FirstName, employee.MiddleName).TrimStart().TrimEnd();
                if (employee.SecondLastName != null && employee.SecondLastName.TrimStart() != "") {
                    employeeName = string.Format("{0} {1}, {2} {3}", employee.LastName, employee.SecondLastName, employee.FirstName, employee.MiddleName).TrimStart().TrimEnd();
                }
                xmasReportList.Add(new ChristmasBonusEmployeeReport
                {
                    CompanyName = company.Name,
                    EIN = company.EIN,
                    EmployeeName = employeeName.ToUpper(),
                    SSN = employee.SSN,
                    EmployeeNo = employee.EmployeeNo,
                    ExemptCode = ex ? "E" : string.Empty,
                    TaxableQ4 = lp.Where(x => x.PayDate.Year == int.Parse(app.Year) - 1).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    TaxableQ1 = lp.Where(s => s.PayDate.Month >= 1 && s.PayDate.Month <= 3).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    TaxableQ2 = lp.Where(s => s.PayDate.Month >= 4 && s.PayDate.Month <= 6).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    TaxableQ3 = lp.Where(s => s.PayDate.Month >= 7 && s.PayDate.Month <= 9).Sum(x => x.Taxable.Sum() + x.Informational.Law324),
                    Taxable = taxable,
                    Bonus = totalBonus.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    IncTax = incomeTax.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    FICA = fica.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    Dis = disab.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    NetBonus = netBonus.RoundAway(app.SystemSetup.NumberRoundDecimals),
                    AppYear = int.Parse(app.Year),
                    HasWorkedLessThan = workedLessThan,
                    IsInactive = employee.IsInactive,
                    NewEmployeeAct4 = employee.NewEmployeeAct4,
                });
                
            }
            // Rows come back in last-name-plus-first-name order; the list is empty when no
            // employee qualifies.
            return xmasReportList;
        }
        /// <summary>
        /// Calculates the Christmas Bonus if the company takes 3% of the total taxable.
        /// </summary>
        /// <param name="xmasB">christmas bonus object.</param>
        /// <param name="minimumWageFloor">5075 limit</param>
        private static decimal CalculateBonusForRegular (ChristmasBonus xmasB, decimal minimumWageFloor, decimal totalTax, int totalEmployees)
        {
            // Local copies let minimums be raised without changing the settings object.
            var bonusPct = xmasB.BonusPct;
            var bonusSalaryLimit = xmasB.BonusSalaryLimit;
            // Above 15 employees the percentage is at least 6; otherwise it is at least 3. The
            // salary limit is at least 10000.
            if (totalEmployees > 15 && xmasB.BonusPct < 6)
            {
                bonusPct = 6;
            }
            if (bonusPct < 3)
            {
                bonusPct = 3;
            }
            if (xmasB.BonusSalaryLimit < 10000)
            {
                bonusSalaryLimit = 10000.00M;
            }

            // bonusAmt is the bonus at the limit; bonusAmt2 is the bonus on actual taxable.
            decimal bonusAmt = bonusSalaryLimit * (bonusPct / 100);
            decimal bonusAmt2 = totalTax * (bonusPct / 100);
            // Example with 3% and limit 10000: taxable 12000 gives 300; 7000 gives 210; 4000 gives
            // 0, or 120 when Include700 is set.
            decimal totalBonus = totalTax < bonusSalaryLimit && xmasB.Include700 == false ?
                0.00M :
                bonusAmt;
            totalBonus = totalTax < bonusSalaryLimit && totalTax > minimumWageFloor ?
                bonusAmt2 :
                totalBonus;
            // Include700 pays the percentage on taxable at or below the floor.
            totalBonus = xmasB.Include700 && totalTax <= minimumWageFloor ? bonusAmt2 : totalBonus;

            return totalBonus;
        }

        private static decimal CalculateBonusForLaw4(ChristmasBonus xmasB, decimal minimumWageFloorLaw4, decimal totalTax)
        {
            // Under Law 4 the bonus is a percentage of taxable only above the Law 4 floor or when
            // Include700 is set. It is then capped at the same percentage of BonusSalaryLimit, with
            // no minimum percentage or limit applied.
            decimal totalBonus = totalTax > minimumWageFloorLaw4 || xmasB.Include700 ? totalTax * (xmasB.BonusPct / 100) : 0.0M;
            // With 3% and limit 10000, taxable 20000 first gives 600, then is capped to 300;
            // taxable 9000 without Include700 gives 0.
            decimal maxBonus = xmasB.BonusSalaryLimit * (xmasB.BonusPct / 100);
            totalBonus = totalBonus > maxBonus ? maxBonus : totalBonus;
            return totalBonus;
        }
        #endregion
    }
}
