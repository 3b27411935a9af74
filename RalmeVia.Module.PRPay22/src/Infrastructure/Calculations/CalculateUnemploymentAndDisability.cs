/*
 * Builds Puerto Rico quarterly unemployment and disability return figures from payroll records
 * fetched through the simplyCQRS bus. GetRegularForm and GetAgricultureForm load employees and
 * year-to-date payrolls, keep the employees paid in the quarter, map the payrolls to calculation
 * models and pass them to the matching Process method. Those methods run accumulators that cap
 * each employee's year-to-date taxable pay at a wage base by rewriting the payroll models in
 * pay-date order, then sum what remains from the quarter's first month. GetRegularTotals and
 * GetAgricultureTotals recompute contributions on an existing form, GetDetailList merges stored
 * quarter details with prior-quarter totals, and GetSinotCalculation fills the Sinot figures.
 * Several helpers change the Taxable amounts of the models they receive, so callers hand them
 * copies or freshly mapped lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.UnemploymentDisability;
using RalmeVia.Utils.Helpers;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Extensions;
using Raven.Client.Linq;
using simplyCQRS;
using AutoMapper;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// Holds no fields; each public method fetches its own application, employee and payroll data
    /// through the bus, so calls share no state and can run in any order.
    /// </summary>
    public class CalculateUnemploymentAndDisability
    {
        /// <summary>
        /// payrollsYtd holds payrolls from January 1 to the quarter end for the regular employees
        /// paid in the quarter. Unemployment and disability are capped separately over the whole
        /// year, and only the quarter's part of each capped amount is reported. Each employee in
        /// regularEmployees can get a detail row, but only those with nonzero quarter wages are
        /// kept.
        /// </summary>
        private UnemploymentAndDisability ProcessRegularTaxReturn(IList<Models.Payroll.PayrollCalculationModel> payrollsYtd, IList<Employee> regularEmployees, UnemploymentAndDisabilityCompanyInfo companyInformation, Company company, Application app, int quarter)
        {
            // The returned array holds the quarter's start date at index 0 and its end date at
            // index 1.
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];

            // Shareholders are left out of unemployment. Ids without a slash get the "employees/"
            // prefix so they match payroll EmployeeId values; for example "42" becomes
            // "employees/42".
            var employeesTax = regularEmployees.Where(x => x.IsShareholder == false).Select(a => a.Id.Contains("/") ? a.Id : $"employees/{a.Id}").ToList();
            // Disability also leaves out household employees, and it leaves out non-regular
            // employees whose chauffeur TypeId is 1. Chauffeur must be non-null here, because
            // TypeId is read from it without a check.
            var employeesDis = regularEmployees.Where(x => x.IsShareholder == false && x.IsHousehold == false && (x.IsRegular || x.Chauffeur.TypeId == null || x.Chauffeur.TypeId.Value != 1)).Select(a => a.Id.Contains("/") ? a.Id : $"employees/{a.Id}").ToList();

            // This chained assignment also writes the company preference into
            // app.Payroll.Preferences, so later reads of that flag on the same app instance see
            // the company value.
            var includeTipsUnemploymentCompany = app.Payroll.Preferences.IncludeTipsLine2APRUnemployment = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2APRUnemployment;
            var includeTipsDisabilityCompany = app.Payroll.Preferences.IncludeTipsLine2BPRDisability = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2BPRDisability;

            // True when the company's regular record has a private disability plan; in that case
            // the disability rate B and the disability contribution become zero.
            var maximumWageBase = companyInformation.QuarterRegularUnemploymentDisability != null && companyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan;

            // The accumulators rewrite Taxable amounts in place, so they get copies; payrollsYtd
            // must keep its uncapped amounts for the detail TotalWages and the quarter totals
            // below.
            var taxablePayrollsFby = new List<Models.Payroll.PayrollCalculationModel>();
            payrollsYtd.Where(x => x.EmployeeId.In(employeesTax)).ForEach(x =>
            {
                taxablePayrollsFby.Add(x.Copy());
            });
            var disabilityPayrollsFby = new List<Models.Payroll.PayrollCalculationModel>();
            payrollsYtd.Where(x => x.EmployeeId.In(employeesDis)).ForEach(y =>
            {
                disabilityPayrollsFby.Add(y.Copy());
            });

            // ur is the copied list itself, returned after capping; each employee's year-to-date
            // taxable pay now adds up to no more than the unemployment wage base.
            IList<Models.Payroll.PayrollCalculationModel> ur = GetUnemploymentPayrollsAcumulator(taxablePayrollsFby, app, includeTipsUnemploymentCompany);
            // Payrolls end at the quarter end, so keeping months from the quarter's first month
            // onward selects the quarter; for Q2 the start is April 1 and months 4 to 6 are
            // summed. Tips count only when the company includes them.
            decimal totalUnemploymentWages = ur.Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0.0m));

            // ToList copies the list but not its items, so capping still changes the model copies
            // made above.
            IList<Models.Payroll.PayrollCalculationModel> dr = GetDisabilityPayrollsAcumulator(disabilityPayrollsFby.ToList(), app, includeTipsDisabilityCompany);

            decimal totalDisabilityWages = dr.Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsDisabilityCompany ? t.Taxable.Tips : 0.0m));
            List<UnemploymentAndDisabilityDetail> details = new List<UnemploymentAndDisabilityDetail>();
            foreach (var emp in regularEmployees)
            {
                // Leading spaces are trimmed from the last name. With no second last name the name
                // reads "Lopez, Ana M"; with one it reads "Lopez Diaz, Ana M". PartialWages is "S"
                // only when W2PR exists and flags partial wages, otherwise "N".
                var detail = new UnemploymentAndDisabilityDetail
                {
                    SSN = emp.SSN,
                    LastName = emp.LastName.TrimStart(),
                    SecondLastName = emp.SecondLastName,
                    FirstName = emp.FirstName,
                    MiddleName = emp.MiddleName,
                    EmployeeName = string.IsNullOrEmpty(emp.SecondLastName) ? string.Format("{0}, {1} {2}", emp.LastName.TrimStart(), emp.FirstName, emp.MiddleName) : string.Format("{0} {1}, {2} {3}", emp.LastName.TrimStart(), emp.SecondLastName, emp.FirstName, emp.MiddleName),
                    ChauffeurType = (ChauffeurType)(emp.Chauffeur.TypeId ?? 0),
                    PartialWages = emp.W2PR == null ? "N" : emp.W2PR.HasPartialWages ? "S" : "N",
                    IsInactive = emp.IsInactive
                };

                // Uncapped quarter wages for this employee from payrollsYtd; they match only
                // payrolls whose EmployeeId equals emp.Id as written.
                detail.TotalWages = payrollsYtd.Where(x => x.EmployeeId.In(new string[] { emp.Id })).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0.0m));
                // Employees with zero quarter wages get no detail row; a negative total still gets
                // one.
                if (detail.TotalWages != 0)
                {
                    // Capped amounts for the quarter. Shareholders have no rows in ur, and
                    // excluded employees have none in dr, so those sums come to zero.
                    detail.Unemployment = ur.Where(x => x.EmployeeId.In(new string[] { emp.Id })).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0.0m));
                    detail.Disability = dr.Where(x => x.EmployeeId.In(new string[] { emp.Id })).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsDisabilityCompany ? t.Taxable.Tips : 0.0m));
                    details.Add(detail);
                }
            }

            // The return lists detail rows in SSN order.
            var sortedDetails = details.OrderBy(s => s.SSN).ToList();
            // The quarter's payrolls are compared by full date here and keep their uncapped
            // amounts; shareholders are included.
            var quarterlyPayrolls = payrollsYtd.Where(x => x.PayDate >= from).ToList();



            RegularUnemploymentDisability staticData = companyInformation.QuarterRegularUnemploymentDisability;

            // Counts the distinct employees paid in each of the quarter's three months.
            TotalEmployees[] employees = TotalQuarterEmployees(quarterlyPayrolls, from);
            int numberOfEmployees = quarterlyPayrolls.Select(x => x.EmployeeId).Distinct().Count();

            // The two totals differ only in the tips flag used, and each is rounded away from zero
            // to the configured number of decimals.
            decimal totalWagesPaidUnemployment = (quarterlyPayrolls.Select(p => p.Taxable.Allowances + p.Taxable.Commissions + p.Taxable.Other + p.Taxable.Wages + (includeTipsUnemploymentCompany ? p.Taxable.Tips : 0.0m)).Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal totalWagesPaidDisability = (quarterlyPayrolls.Select(p => p.Taxable.Allowances + p.Taxable.Commissions + p.Taxable.Other + p.Taxable.Wages + (includeTipsDisabilityCompany ? p.Taxable.Tips : 0.0m)).Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);


            // 0.6% of the capped unemployment wages; for example 10,000 gives 60.00 before
            // rounding.
            decimal FUTA = (totalUnemploymentWages * 0.006m).RoundAway(app.SystemSetup.NumberRoundDecimals);
            // The stored percentages are reported as entered; B drops to zero when there is no
            // regular record or when a private disability plan exists.
            decimal contributionDueUnemploymentA = staticData == null ? 0.0m : staticData.UnemploymentPercentage;
            decimal contributionDueDisabilityB = staticData == null || maximumWageBase ? 0.0m : staticData.DisabilityPercentage;

            // Percentages are stored as whole numbers, so they are divided by 100; for example
            // 20,000 at 3.4 gives 680.00.
            decimal contributionDueUnemployment = (totalUnemploymentWages * (staticData == null ? 0.0m : staticData.UnemploymentPercentage / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);
            // The contribution uses rate B, so a private disability plan makes it zero even when
            // disability wages exist.
            decimal contributionDueDisability = (totalDisabilityWages * (contributionDueDisabilityB == 0.0m ? 0m : contributionDueDisabilityB / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            decimal specialAssesmentA = companyInformation.QuarterRegularUnemploymentDisability == null ? 0.0m : companyInformation.QuarterRegularUnemploymentDisability.SpecialAssessmentPercentage;
            // The special assessment works like the contribution: capped unemployment wages times
            // the stored percentage divided by 100, then rounded.
            decimal specialAssesmentUnemployment = (totalUnemploymentWages * (staticData == null ? 0.0m : staticData.SpecialAssessmentPercentage / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);



            // The special assessment for disability is fixed at zero, and the months labels follow
            // the quarter start.
            return new UnemploymentAndDisability
            {
                Quarter = quarter,
                Year = Convert.ToInt32(app.Year),
                QuarterStart = from.ToString("MM/dd/yyyy"),
                QuarterEnd = to.ToString("MM/dd/yyyy"),
                Months = GetMonths(from),
                CompanyId = company.Id,
                CompanyInformation = companyInformation,
                TotalQuarterEmployees = employees,
                TotalEmployees = numberOfEmployees,
                TotalWagesPaidUnemployment = totalWagesPaidUnemployment,
                TotalWagesPaidDisability = totalWagesPaidDisability,
                TaxableWagesPaidUnemployment = totalUnemploymentWages,
                TaxableWagesPaidDisability = totalDisabilityWages,
                FUTA = FUTA,
                ContributionDue_A = contributionDueUnemploymentA,
                ContributionDue_B = contributionDueDisabilityB,
                ContributionDueUnemployment = contributionDueUnemployment,
                ContributionDueDisability = contributionDueDisability,
                SpecialAssesment_A = specialAssesmentA,
                SpecialAssesmentUnemployment = specialAssesmentUnemployment,
                SpecialAssesmentDisability = 0.0m,
                Details = sortedDetails,
                EmployeeType = EmployeeType.Regular
            };
        }

        /// <summary>
        /// Works like the regular return but caps every payroll passed in, with no shareholder or
        /// household filter, and computes unemployment only. Disability wages and the disability
        /// contribution are zero.
        /// </summary>
        private UnemploymentAndDisability ProcessAgricultureTaxReturn(IList<Models.Payroll.PayrollCalculationModel> payrollsYtd, IList<Employee> agricultureEmployees, UnemploymentAndDisabilityCompanyInfo companyInformation, Company company, Application app, int quarter)
        {
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];

            // Unlike the regular path, the company tip preferences are read here without being
            // written into app.
            var includeTipsUnemploymentCompany = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2APRUnemployment;
            var includeTipsDisabilityCompany = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2BPRDisability;

            // The quarter's payrolls with uncapped amounts, used for the employee counts and the
            // total wages paid.
            var quarterlyPayrolls = payrollsYtd.Where(x => x.PayDate >= from).ToList();

            AgricultureUnemploymentDisability staticData = companyInformation.QuarterAgricultureUnemploymentDisability;
            TotalEmployees[] employees = TotalQuarterEmployees(quarterlyPayrolls, from);
            int numberOfEmployees = quarterlyPayrolls.Select(x => x.EmployeeId).Distinct().Count();

            decimal totalWagesPaidUnemployment = (quarterlyPayrolls.Select(p => p.Taxable.Allowances + p.Taxable.Commissions + p.Taxable.Other + p.Taxable.Wages + (includeTipsUnemploymentCompany ? p.Taxable.Tips : 0.0m)).Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal totalWagesPaidDisability = (quarterlyPayrolls.Select(p => p.Taxable.Allowances + p.Taxable.Commissions + p.Taxable.Other + p.Taxable.Wages + (includeTipsDisabilityCompany ? p.Taxable.Tips : 0.0m)).Sum()).RoundAway(app.SystemSetup.NumberRoundDecimals);

            var taxablePayrollsFby = new List<Models.Payroll.PayrollCalculationModel>();
            // Every payroll is copied because the accumulator rewrites Taxable amounts in place.
            payrollsYtd.ForEach(x =>
            {
                //This was copied just to make sure we are not mistying the orginal object.
                taxablePayrollsFby.Add(x.Copy());
            });

            // Caps each employee's year-to-date unemployment wages at the wage base, then sums the
            // quarter's part of what remains.
            IList<Models.Payroll.PayrollCalculationModel> ur = GetUnemploymentPayrollsAcumulator(taxablePayrollsFby, app, includeTipsUnemploymentCompany);
            decimal totalUnemploymentWages = ur.Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0.0m));
            List<UnemploymentAndDisabilityDetail> details = new List<UnemploymentAndDisabilityDetail>();
            // One candidate detail row per agricultural employee; rows with zero quarter wages are
            // dropped below.
            foreach (var emp in agricultureEmployees)
            {
                var detail = new UnemploymentAndDisabilityDetail
                {
                    SSN = emp.SSN,
                    LastName = emp.LastName.TrimStart(),
                    SecondLastName = emp.SecondLastName,
                    FirstName = emp.FirstName,
                    MiddleName = emp.MiddleName,
                    EmployeeName = string.IsNullOrEmpty(emp.SecondLastName) ? string.Format("{0}, {1} {2}", emp.LastName.TrimStart(), emp.FirstName, emp.MiddleName) : string.Format("{0} {1}, {2} {3}", emp.LastName.TrimStart(), emp.SecondLastName, emp.FirstName, emp.MiddleName),
                    ChauffeurType = (ChauffeurType)(emp.Chauffeur.TypeId ?? 0),
                    PartialWages = emp.W2PR == null ? "N" : emp.W2PR.HasPartialWages ? "S" : "N",
                    IsInactive = emp.IsInactive
                };

                // Uncapped quarter wages for the employee, with tips included only under the
                // company's unemployment preference.
                detail.TotalWages = payrollsYtd.Where(x => x.EmployeeId.In(new string[] { emp.Id })).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Select(x => x.Taxable.Wages + x.Taxable.Allowances + x.Taxable.Commissions + x.Taxable.Other + (includeTipsUnemploymentCompany ? x.Taxable.Tips : 0.0m)).Sum();
                if (detail.TotalWages != 0.0m)
                {
                    // Capped unemployment wages for the employee's quarter payrolls; Disability is
                    // left at its default.
                    detail.Unemployment = ur.Where(x => x.EmployeeId.In(new string[] { emp.Id })).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Select(x => x.Taxable.Wages + x.Taxable.Allowances + x.Taxable.Commissions + x.Taxable.Other + (includeTipsUnemploymentCompany ? x.Taxable.Tips : 0.0m)).Sum();
                    details.Add(detail);
                }
            }

            var sortedDetails = details.OrderBy(s => s.SSN).ToList();
            // The stored unemployment percentage is reported as entered, and the contribution is
            // capped wages times percentage over 100, rounded.
            decimal contributionDueUnemploymentA = staticData == null ? 0.0m : staticData.UnemploymentPercentage;
            decimal contributionDueUnemployment = (totalUnemploymentWages * (staticData == null ? 0.0m : staticData.UnemploymentPercentage / 100.0m)).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal contributionDueDisability = 0.0m;
            decimal specialAssesmentA = companyInformation.QuarterAgricultureUnemploymentDisability == null ? 0.0m : companyInformation.QuarterAgricultureUnemploymentDisability.SpecialAssessmentPercentage;
            decimal specialAssesmentUnemployment = (totalUnemploymentWages * (staticData == null ? 0.0m : staticData.SpecialAssessmentPercentage / 100.0m)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // ContributionDue_B and SpecialAssesmentDisability are not set here, and FUTA is
            // returned without the rounding that the regular path applies.
            return new UnemploymentAndDisability
            {
                Quarter = quarter,
                Year = Convert.ToInt32(app.Year),
                QuarterStart = from.ToString("MM/dd/yyyy"),
                QuarterEnd = to.ToString("MM/dd/yyyy"),
                Months = GetMonths(from),
                CompanyId = company.Id,
                CompanyInformation = companyInformation,
                TotalQuarterEmployees = employees,
                TotalEmployees = numberOfEmployees,
                TotalWagesPaidUnemployment = totalWagesPaidUnemployment,
                TotalWagesPaidDisability = totalWagesPaidDisability,
                TaxableWagesPaidUnemployment = totalUnemploymentWages,
                TaxableWagesPaidDisability = 0.0m,
                FUTA = (totalUnemploymentWages * 0.006m),
                ContributionDue_A = contributionDueUnemploymentA,
                ContributionDueUnemployment = contributionDueUnemployment,
                ContributionDueDisability = contributionDueDisability,
                SpecialAssesment_A = specialAssesmentA,
                SpecialAssesmentUnemployment = specialAssesmentUnemployment,
                Details = sortedDetails,
                EmployeeType = EmployeeType.Agricultural
            };
        }

        /// <summary>
        /// Returns entries 0 to 2, one for each month from the quarter start, holding the number of
        /// distinct employee ids paid in that month. For a quarter starting in October, months 10,
        /// 11 and 12 are counted; the indexes match those from GetMonths.
        /// </summary>
        private TotalEmployees[] TotalQuarterEmployees(IList<Models.Payroll.PayrollCalculationModel> payrolls, DateTime from)
        {
            return new TotalEmployees[] {
            new TotalEmployees{
                    Number = 0,
                    Total = payrolls.Where(a => a.PayDate.Month == (from.Month)).GroupBy(c => c.EmployeeId).Count()
                }, new TotalEmployees{
                    Number = 1,
                    Total = payrolls.Where(a => a.PayDate.Month == (from.Month + 1)).GroupBy(c => c.EmployeeId).Count()
                }, new TotalEmployees{
                    Number = 2,
                    Total = payrolls.Where(a => a.PayDate.Month == (from.Month + 2)).GroupBy(c => c.EmployeeId).Count()
                }};
        }

        /// <summary>
        /// Builds per-employee rows that pair the quarter amounts stored on the saved form with
        /// year-to-date wages up to the end of the previous quarter. Quarter 0 yields an empty
        /// list.
        /// </summary>
        private List<UnemploymentAndDisabilityDetailListModel> ProcessDetailListRegular(IList<Employee> employeesRegular, IList<Models.Payroll.PayrollCalculationModel> payrolls, Company company, Application app, int quarter)
        {
            if (quarter == 0)
            {
                return new List<UnemploymentAndDisabilityDetailListModel>();
            }

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];


            // Ids get the "employees/" prefix when they lack a slash, so they match payroll
            // EmployeeId values.
            string[] empsRegIds = employeesRegular.Select(a => a.Id.Contains("/") ? a.Id : $"employees/{a.Id}").ToArray();
            // Payrolls of regular employees dated before the quarter's first month.
            var priorCalcPayrolls = payrolls.Where(x => x.PayDate.Month < from.Month && x.EmployeeId.In(empsRegIds)).ToList();

            // Two holders are built: one for the saved current-quarter details and one for the
            // prior totals computed here.
            UnemploymentAndDisability priorCalcUnemploymentsDisabilities = new UnemploymentAndDisability { Months = GetMonths(from) };
            UnemploymentAndDisability priorQuarterTotals = new UnemploymentAndDisability { Months = GetMonths(from) };

            // The saved form is fetched only when there are payrolls; if the stored Details are
            // null, they are replaced with an empty list.
            if (payrolls.Count() > 0)
            {
                var currentQuarterUnemployments = simplyCQRS.Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery
                {
                    CompanyId = company.Id,
                    Quarter = quarter
                });

                priorQuarterTotals.Details = currentQuarterUnemployments.Details ?? new List<UnemploymentAndDisabilityDetail>();
            }

            // For quarter 1 the quarter starts in January, so no payroll has an earlier month and
            // this block is skipped.
            if (priorCalcPayrolls.Count() > 0)
            {
                var previousQuarter = quarter == 1 ? quarter : quarter - 1;
                // Returns one row per regular employee, zero wages included, with wages summed up
                // to the end of the previous quarter.
                priorCalcUnemploymentsDisabilities.Details = TaxReportDetailsPriorQuarters(employeesRegular, priorCalcPayrolls, app, previousQuarter);
            }

            // Merges only when prior rows exist; otherwise the else branch returns the current
            // rows alone.
            if (priorCalcUnemploymentsDisabilities.Details != null && priorCalcUnemploymentsDisabilities.Details.Count() > 0)
            {
                List<UnemploymentAndDisabilityDetailListModel> detailCurrent = new List<UnemploymentAndDisabilityDetailListModel>();
                List<UnemploymentAndDisabilityDetailListModel> detailPrior = new List<UnemploymentAndDisabilityDetailListModel>();

                if (priorQuarterTotals.Details != null)
                {
                    // Current rows carry the saved quarter wages as CurrentQuarter, with the saved
                    // unemployment and disability amounts.
                    priorQuarterTotals.Details.ForEach(a =>
                    {
                        detailCurrent.Add(new UnemploymentAndDisabilityDetailListModel()
                        {
                            SSN = a.SSN,
                            EmployeeName = a.EmployeeName,
                            Unemployment = a.Unemployment,
                            Disability = a.Disability,
                            CurrentQuarter = a.TotalWages,
                            IsInactive = a.IsInactive
                        });
                    });
                }
                else { priorQuarterTotals.Details = new UnemploymentAndDisabilityDetail[] { new UnemploymentAndDisabilityDetail() }; }

                if (priorCalcUnemploymentsDisabilities.Details != null)
                {
                    // Prior rows carry year-to-date wages before the quarter as PriorQuarters.
                    priorCalcUnemploymentsDisabilities.Details.ForEach(a =>
                    {
                        detailPrior.Add(new UnemploymentAndDisabilityDetailListModel
                        {
                            SSN = a.SSN,
                            EmployeeName = a.EmployeeName,
                            Unemployment = a.Unemployment,
                            Disability = a.Disability,
                            PriorQuarters = a.TotalWages,
                            IsInactive = a.IsInactive
                        });
                    });
                }
                else { priorCalcUnemploymentsDisabilities.Details = new UnemploymentAndDisabilityDetail[] { new UnemploymentAndDisabilityDetail() }; }

                List<UnemploymentAndDisabilityDetailListModel> detailsAll = new List<UnemploymentAndDisabilityDetailListModel>();

                // Each current row joins every prior row with the same SSN, so a duplicate SSN
                // among the prior rows gives more than one output row. Without a match the row
                // gets PriorQuarters 0.
                foreach (UnemploymentAndDisabilityDetailListModel current in detailCurrent)
                {
                    // The lazy query is enumerated twice, once to add rows and once to count
                    // matches.
                    var prevAmount = detailPrior.Where(p => p.SSN == current.SSN);
                    prevAmount.ForEach(p => detailsAll.Add(new UnemploymentAndDisabilityDetailListModel
                    {
                        SSN = current.SSN,
                        EmployeeName = current.EmployeeName,
                        CurrentQuarter = current.CurrentQuarter,
                        PriorQuarters = p.PriorQuarters,
                        Unemployment = current.Unemployment,
                        Disability = current.Disability,
                        IsInactive = current.IsInactive
                    }));

                    if (prevAmount.Count() == 0)
                    {
                        detailsAll.Add(new UnemploymentAndDisabilityDetailListModel
                        {
                            SSN = current.SSN,
                            EmployeeName = current.EmployeeName,
                            CurrentQuarter = current.CurrentQuarter,
                            PriorQuarters = 0,
                            Unemployment = current.Unemployment,
                            Disability = current.Disability,
                            IsInactive = current.IsInactive
                        });
                    }
                }

                // Employees with prior wages but no saved current row are added with zero
                // unemployment and disability. Their CurrentQuarter was never set, so it keeps its
                // default.
                foreach (UnemploymentAndDisabilityDetailListModel prior in detailPrior)
                {
                    if (detailCurrent.Where(p => p.SSN == prior.SSN).Count() <= 0)
                    {
                        detailsAll.Add(new UnemploymentAndDisabilityDetailListModel
                        {
                            SSN = prior.SSN,
                            EmployeeName = prior.EmployeeName,
                            CurrentQuarter = prior.CurrentQuarter,
                            PriorQuarters = prior.PriorQuarters,
                            Unemployment = 0,
                            Disability = 0,
                            IsInactive = prior.IsInactive
                        });
                    }
                }

                // Drops rows whose current and prior wages add up to zero; for example 500 and
                // -500 are dropped, and so are 0 and 0.
                return detailsAll.Where(dp => ((dp.CurrentQuarter + dp.PriorQuarters) != 0.0m)).ToList();
            }
            else
            {

                // Without prior rows the saved details are returned as they are, PriorQuarters
                // keeps its default, and no zero filter is applied.
                List<UnemploymentAndDisabilityDetailListModel> detailCurrent = new List<UnemploymentAndDisabilityDetailListModel>();
                priorQuarterTotals.Details.ForEach(a =>
                {
                    detailCurrent.Add(new UnemploymentAndDisabilityDetailListModel
                    {
                        SSN = a.SSN,
                        EmployeeName = a.EmployeeName,
                        Unemployment = a.Unemployment,
                        Disability = a.Disability,
                        CurrentQuarter = a.TotalWages,
                        IsInactive = a.IsInactive
                    });
                });

                return detailCurrent;
            }
        }

        /// <summary>
        /// The agricultural version of the detail list. Disability is always zero, the saved form
        /// is queried only when agricultural employees have payrolls on or after the quarter start,
        /// and current and prior rows are merged with a join.
        /// </summary>
        private List<UnemploymentAndDisabilityDetailListModel> ProcessDetailListAgriculture(IList<Employee> agricultureEmps, IList<Models.Payroll.PayrollCalculationModel> payrolls, Company company, Application app, int quarter)
        {
            if (quarter == 0)
            {
                return new List<UnemploymentAndDisabilityDetailListModel>();
            }

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];

            var priorQuarterTotals = new UnemploymentAndDisability { Months = GetMonths(from) };
            var priorQuarterCalcTotals = new UnemploymentAndDisability { Months = GetMonths(from) };
            string[] agEmpsIds = agricultureEmps.Select(a => a.Id.Contains("/") ? a.Id : $"employees/{a.Id}").ToArray();
            // Agricultural payrolls before the quarter's first month feed the prior totals; for
            // quarter 1 there are none.
            var priorPayrollCalc = payrolls.Where(x => x.PayDate.Month < from.Month && x.EmployeeId.In(agEmpsIds)).ToList();

            if (payrolls.Where(x => x.PayDate >= from && x.EmployeeId.In(agEmpsIds)).ToList().Count() > 0)
            {
                var priorQuarterUnemploymentDisability = simplyCQRS.Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery
                {
                    CompanyId = company.Id,
                    Quarter = quarter
                });

                // Null stored details become an empty list, so a saved form without details still
                // counts as fetched.
                priorQuarterTotals.Details = priorQuarterUnemploymentDisability.Details ?? new List<UnemploymentAndDisabilityDetail>();
            }

            if (priorPayrollCalc.Count() > 0)
            {
                var previousQuarter = quarter == 1 ? quarter : quarter - 1;
                // One row per agricultural employee, with wages summed through the end of the
                // previous quarter.
                priorQuarterCalcTotals.Details = TaxReportDetailsPriorQuarters(agricultureEmps, priorPayrollCalc, app, previousQuarter);
            }

            if (priorQuarterCalcTotals.Details != null && priorQuarterCalcTotals.Details.Count() > 0)
            {

                var detailCurrent = new List<UnemploymentAndDisabilityDetailListModel>();
                var detailPrior = new List<UnemploymentAndDisabilityDetailListModel>();

                // Details stays null when the quarter had no agricultural payrolls, so the
                // null-conditional call then adds nothing.
                priorQuarterTotals.Details?.ForEach(a =>
                {
                    detailCurrent.Add(new UnemploymentAndDisabilityDetailListModel
                    {
                        SSN = a.SSN,
                        EmployeeName = a.EmployeeName,
                        Unemployment = a.Unemployment,
                        Disability = 0,
                        CurrentQuarter = a.TotalWages,
                        IsInactive = a.IsInactive
                    });
                });

                priorQuarterCalcTotals.Details.ForEach(a =>
                {
                    detailPrior.Add(new UnemploymentAndDisabilityDetailListModel
                    {
                        SSN = a.SSN,
                        EmployeeName = a.EmployeeName,
                        Unemployment = a.Unemployment,
                        Disability = 0,
                        PriorQuarters = a.TotalWages,
                        IsInactive = a.IsInactive
                    });
                });

                // Inner join on SSN that keeps pairs whose combined wages are above zero.
                // TaxReportDetailsPriorQuarters gives a row for every employee passed in, so a
                // current row matches whenever its SSN belongs to one of those employees.
                var list = (from c in detailCurrent
                            join p in detailPrior on c.SSN equals p.SSN
                            where ((c.CurrentQuarter + p.PriorQuarters) > 0.0m)
                            select new
                            {
                                c.SSN,
                                c.EmployeeName,
                                c.CurrentQuarter,
                                p.PriorQuarters,
                                c.Unemployment,
                                c.Disability,
                                c.IsInactive
                            }).ToList();

                var details = new List<UnemploymentAndDisabilityDetailListModel>();

                // Joined pairs are copied into list models with Disability fixed at zero.
                list.ForEach(qr => details.Add(new UnemploymentAndDisabilityDetailListModel
                {
                    CurrentQuarter = qr.CurrentQuarter,
                    Disability = 0,
                    EmployeeName = qr.EmployeeName,
                    PriorQuarters = qr.PriorQuarters,
                    SSN = qr.SSN,
                    Unemployment = qr.Unemployment,
                    IsInactive = qr.IsInactive
                }));

                // Employees with prior wages but no current row are added with zero unemployment;
                // their CurrentQuarter keeps its default.
                foreach (UnemploymentAndDisabilityDetailListModel prior in detailPrior)
                {
                    if (detailCurrent.Where(p => p.SSN == prior.SSN).Count() <= 0)
                    {
                        details.Add(new UnemploymentAndDisabilityDetailListModel
                        {
                            SSN = prior.SSN,
                            EmployeeName = prior.EmployeeName,
                            CurrentQuarter = prior.CurrentQuarter,
                            PriorQuarters = prior.PriorQuarters,
                            Unemployment = 0,
                            Disability = 0,
                            IsInactive = prior.IsInactive
                        });
                    }
                }

                // Removes rows whose combined wages are exactly zero; the join above already kept
                // only positive sums for matched pairs.
                return details.Where(dp => ((dp.CurrentQuarter + dp.PriorQuarters) != 0.0m)).ToList();
            }

            // Reached when there were no prior payrolls: current rows only, with PriorQuarters 0,
            // or an empty list if no saved details were fetched.
            var detail = new List<UnemploymentAndDisabilityDetailListModel>();
            if (priorQuarterTotals.Details != null)
            {
                priorQuarterTotals.Details.ToList().ForEach(qr => detail.Add(new UnemploymentAndDisabilityDetailListModel
                {
                    CurrentQuarter = qr.TotalWages,
                    Disability = 0,
                    EmployeeName = qr.EmployeeName,
                    PriorQuarters = 0,
                    SSN = qr.SSN,
                    Unemployment = qr.Unemployment,
                    IsInactive = qr.IsInactive
                }));
            }
            return detail;
        }

        /// <summary>
        /// Returns one detail per employee, in SSN order, holding year-to-date taxable wages for
        /// months up to the last month of quarterSelected; for quarter 2 that covers months 1 to 6.
        /// Names are not trimmed here, and the tip flag comes from app.Payroll.Preferences, not the
        /// company.
        /// </summary>
        private static IList<UnemploymentAndDisabilityDetail> TaxReportDetailsPriorQuarters(IList<Employee> employees, IList<Models.Payroll.PayrollCalculationModel> payrollsYTD, Application app, int quarterSelected)
        {
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarterSelected, app.Year);
            var to = quarterDates[1];

            var includeTipsUnemploymentCompany = app.Payroll.Preferences.IncludeTipsLine2APRUnemployment;

            IList<UnemploymentAndDisabilityDetail> details = new List<UnemploymentAndDisabilityDetail>();
            foreach (var emp in employees)
            {
                var detail = new UnemploymentAndDisabilityDetail
                {
                    SSN = emp.SSN,
                    LastName = emp.LastName,
                    SecondLastName = emp.SecondLastName,
                    FirstName = emp.FirstName,
                    MiddleName = emp.MiddleName,
                    EmployeeName = string.IsNullOrEmpty(emp.SecondLastName) ? string.Format("{0}, {1} {2}", emp.LastName, emp.FirstName, emp.MiddleName) : string.Format("{0} {1}, {2} {3}", emp.LastName, emp.SecondLastName, emp.FirstName, emp.MiddleName),
                    PartialWages = emp.W2PR == null ? "N" : emp.W2PR.HasPartialWages ? "S" : "N",
                    IsInactive = emp.IsInactive
                };

                // A payroll with a null Taxable adds zero; payrolls match only when EmployeeId
                // equals emp.Id as written.
                detail.TotalWages = payrollsYTD.Where(x => x.EmployeeId.In(new string[] { emp.Id })).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month <= to.Month).Sum(t => t.Taxable == null ? 0m : t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + t.Taxable.Wages + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0.0m));

                details.Add(detail);
            }
            return details.OrderBy(s => s.SSN).ToList();
        }
        /// <summary>
        /// Changes the given payroll models in place and returns the same list. For each employee,
        /// payrolls are walked by pay date while the room left under the unemployment wage base
        /// shrinks. A payroll that reaches the remaining room keeps only that amount as Wages, and
        /// every later payroll drops to zero. With a base of 7,000 and payrolls of 3,000, 3,000 and
        /// 2,000, the third becomes 1,000.
        /// </summary>
        private static IList<Models.Payroll.PayrollCalculationModel> GetUnemploymentPayrollsAcumulator(IList<Models.Payroll.PayrollCalculationModel> unemploymentPayrolls, Application app, bool includeTipsUnemploymentCompany)
        {
            var employeesId = unemploymentPayrolls.Select(e => e.EmployeeId).Distinct().ToList();
            // The wage base is cast to decimal from the configured value.
            decimal localUnemploymentMaximumWageBase = (decimal)app.Payroll.Values.LocalUnemploymentMaximumWageBase;
            foreach (var emp in employeesId)
            {
                var employeePayrolls = unemploymentPayrolls.Where(x => x.EmployeeId.In(new string[] { emp })).OrderBy(d => d.PayDate);
                // excess is the room left under the wage base for this employee and restarts for
                // each employee.
                decimal excess = localUnemploymentMaximumWageBase;
                foreach (var payrollYTD in employeePayrolls)
                {
                    // Negative wages are clamped to zero before summing, and the clamp stays in
                    // the payroll.
                    payrollYTD.Taxable.Wages = payrollYTD.Taxable.Wages > 0.0m ? payrollYTD.Taxable.Wages : 0.0m;
                    var localTotal = payrollYTD.Taxable.Wages + payrollYTD.Taxable.Allowances + payrollYTD.Taxable.Commissions + payrollYTD.Taxable.Other + (includeTipsUnemploymentCompany ? payrollYTD.Taxable.Tips : 0.0m);
                    // Total is computed before the cap is applied to this payroll.
                    payrollYTD.Taxable.Total = payrollYTD.Taxable.Sum();
                    // Once the room reaches zero, any later payroll with a total of zero or more
                    // meets this test and has all of its parts set to zero. Tips and Law324 are
                    // cleared here even when tips were not counted.
                    if (localTotal >= excess)
                    {
                        payrollYTD.Taxable.Wages = excess;
                        payrollYTD.Taxable.Commissions = 0.0m;
                        payrollYTD.Taxable.Allowances = 0.0m;
                        payrollYTD.Taxable.Tips = 0.0m;
                        payrollYTD.Taxable.Other = 0.0m;
                        payrollYTD.Informational.Law324 = 0.0m;
                        excess = 0;
                    }
                    else
                    {
                        // A negative total, from negative allowances or other amounts, increases
                        // the remaining room.
                        excess = excess - localTotal;
                    }

                }
            }
            return unemploymentPayrolls;
        }

        /// <summary>
        /// Works like the unemployment accumulator but uses the local disability wage base and the
        /// disability tip flag. It also changes and returns the list it was given.
        /// </summary>
        private static IList<Models.Payroll.PayrollCalculationModel> GetDisabilityPayrollsAcumulator(IList<Models.Payroll.PayrollCalculationModel> disabilityPayrolls, Application app, bool includeTipsDisabilityCompany)
        {
            var employeesId = disabilityPayrolls.Select(e => e.EmployeeId).Distinct().ToList();
            decimal localDisabilityMaximumWageBase = (decimal)app.Payroll.Values.LocalDisabilityMaximumWageBase;
            foreach (var emp in employeesId)
            {
                var employeePayrolls = disabilityPayrolls.Where(x => x.EmployeeId.In(new string[] { emp })).OrderBy(d => d.PayDate);
                // The remaining disability room restarts at the wage base for each employee.
                decimal excess = localDisabilityMaximumWageBase;
                foreach (var payrollYTD in employeePayrolls)
                {
                    payrollYTD.Taxable.Wages = payrollYTD.Taxable.Wages > 0.0m ? payrollYTD.Taxable.Wages : 0.0m;
                    var localTotal = payrollYTD.Taxable.Wages + payrollYTD.Taxable.Allowances + payrollYTD.Taxable.Commissions + payrollYTD.Taxable.Other + (includeTipsDisabilityCompany ? payrollYTD.Taxable.Tips : 0.0m);
                    payrollYTD.Taxable.Total = payrollYTD.Taxable.Sum();
                    if (localTotal >= excess)
                    {
                        payrollYTD.Taxable.Wages = excess;
                        payrollYTD.Taxable.Commissions = 0.0m;
                        payrollYTD.Taxable.Allowances = 0.0m;
                        payrollYTD.Taxable.Tips = 0.0m;
                        payrollYTD.Taxable.Other = 0.0m;
                        payrollYTD.Informational.Law324 = 0.0m;
                        excess = 0;
                    }
                    else
                    {
                        excess = excess - localTotal;
                    }

                }
            }
            return disabilityPayrolls;
        }
        /// <summary>
        /// Returns labels for the three months from _from, numbered 0 to 2; a start of July 1 gives
        /// July, August and September.
        /// </summary>
        public MonthData[] GetMonths(DateTime _from)
        {
            var month1 = _from;
            var month2 = _from.AddMonths(1);
            var month3 = _from.AddMonths(2);

            return new MonthData[] { new MonthData { Number = 0, Name = MonthName(month1.Month) }, new MonthData { Number = 1, Name = MonthName(month2.Month) }, new MonthData { Number = 2, Name = MonthName(month3.Month) } };
        }

        /// <summary>
        /// month must be between 1 and 12; any other value throws IndexOutOfRangeException.
        /// </summary>
        private static string MonthName(int month)
        {
            return new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" }[month - 1];
        }

        private Company GetCompany(string companyId)
        {
            return Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
        }

        private static IList<Employee> GetEmployees(string companyId)
        {
            // Inactive employees are included, so past workers still count toward the year's
            // wages.
            var results = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true });
            return results.Employees.ToList();
        }

        private static IList<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from, DateTime to)
        {
            // appYear must parse as an integer, or int.Parse throws; a null from means January 1
            // of that year.
            var payrollYear = int.Parse(appYear);
            var results = Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery { CompanyId = companyId, EmployeesId = employeesId, Year = payrollYear, PayDateFrom = from ?? new DateTime(payrollYear, 1, 1), PayDateTo = to });
            return results.Payrolls.ToList();
        }

        /// <summary>
        /// Fills the Sinot section of a form that already holds TotalWagesPaidUnemployment.
        /// Non-taxable wages are the chauffeur wages plus each employee's pay above 9,000 for the
        /// year, and the rest is taxed at Sinot.Rate percent. For example, 50,000 total with 12,000
        /// above the limit and 3,000 in chauffeur wages leaves 35,000; at a rate of 1 that gives
        /// 350.
        /// </summary>
        public static UnemploymentAndDisability GetSinotCalculation(UnemploymentAndDisabilityCompanyInfo companyInformation, UnemploymentAndDisability unemploymentDisability, int quarter)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];

            var employees = GetEmployees(companyInformation.CompanyId);
            var employeesId = employees.Select(a => a.Id).ToList();
            // Quarter payrolls for every employee, active or not.
            var payrolls = GetPayrolls(companyInformation.CompanyId, employeesId, app.Year, from, to);

            var previousQuarterDates = DatesUtil.GetQuarterStartEndDates(quarter == 1 ? 1 : quarter - 1, app.Year);
            var previousTo = previousQuarterDates[1];

            // Payrolls from January 1 to the end of the previous quarter let each employee's 9,000
            // limit be used up before the quarter; quarter 1 has none.
            var priorPayrolls = quarter == 1 ? new List<Payroll>() : GetPayrolls(companyInformation.CompanyId, employeesId, app.Year, null, previousTo);

            var employeesChauffeur = employees.Where(x => x.IsChauffeur == true).Select(a => a.Id).ToList();
            // Chauffeur ids are passed as stored, without the "employees/" prefix.
            var payrollsChauffeur = GetPayrolls(companyInformation.CompanyId, employeesChauffeur, app.Year, from, to);
            if (payrollsChauffeur != null && payrollsChauffeur.Count > 0)
            {
                // Only payrolls with a positive chauffeur deduction and a positive week count are
                // summed, after GetChauffeursPayrolls moves each taxable amount into Wages.
                var payrollChauffeur = GetChauffeursPayrolls(Mapper.Map<List<Models.Payroll.PayrollCalculationModel>>(payrollsChauffeur
                    .Where(x => x.Deductions.Chauffeur > 0.0m && x.Deductions.TotalWeeks > 0)));

                decimal wagsC = 0.0m;

                foreach (var p in payrollChauffeur)
                {
                    wagsC += p.Taxable.Sum();
                }

                unemploymentDisability.Sinot.SalariesPaidToChauffeurs = wagsC;
            }
            else { unemploymentDisability.Sinot.SalariesPaidToChauffeurs = 0m; }

            // With no quarter payrolls the excess, taxable and premium fields keep whatever values
            // the form already held.
            if (payrolls != null && payrolls.Count > 0)
            {
                var payrollCalc = Mapper.Map<List<Models.Payroll.PayrollCalculationModel>>(priorPayrolls);
                // The returned models hold, in Wages, only the part of each quarter payroll above
                // the employee's 9,000 yearly limit.
                var tax = GetPayrollsInExcessOf9000(Mapper.Map<List<Models.Payroll.PayrollCalculationModel>>(payrolls), payrollCalc);

                decimal wags = 0.0m;
                foreach (var p in tax)
                {
                    wags += p.Taxable.Sum();
                }

                unemploymentDisability.Sinot.WagesPaidInExcessOf9000 = wags;
                unemploymentDisability.Sinot.NonTaxableWages = unemploymentDisability.Sinot.WagesPaidInExcessOf9000 + unemploymentDisability.Sinot.SalariesPaidToChauffeurs;
                // The taxable amount is floored at zero when non-taxable wages exceed total wages.
                unemploymentDisability.Sinot.TaxableWages = unemploymentDisability.TotalWagesPaidUnemployment - unemploymentDisability.Sinot.NonTaxableWages < 0.0m ? 0.0m : (unemploymentDisability.TotalWagesPaidUnemployment - unemploymentDisability.Sinot.NonTaxableWages);
                // Rate is stored as a percentage and is divided by 100, with no rounding.
                unemploymentDisability.Sinot.PremiumDue = unemploymentDisability.Sinot.TaxableWages * (unemploymentDisability.Sinot.Rate / 100);
            }





            return unemploymentDisability;
        }

        /// <summary>
        /// Changes the given quarter payrolls in place and returns the same list. Employees who
        /// appear only in priorPayrolls are skipped.
        /// </summary>
        public static List<Models.Payroll.PayrollCalculationModel> GetPayrollsInExcessOf9000(List<Models.Payroll.PayrollCalculationModel> payrolls, List<Models.Payroll.PayrollCalculationModel> priorPayrolls)
        {
            foreach (var employeeId in payrolls.Select(e => e.EmployeeId).Distinct().ToList())
            {
                // Every employee starts with 9,000 of room and no running total; both are passed
                // by value, so each call starts fresh.
                decimal sourceExcess = 9000m;
                decimal SourceTotalTax = 0.0m;

                //Start checking the payrolls with prior amounts
                var employeePayrolls = payrolls.Where(x => x.EmployeeId.In(new string[] { employeeId })).OrderBy(d => d.PayDate);
                var employeePriorPayrolls = priorPayrolls.Where(x => x.EmployeeId.In(new string[] { employeeId })).OrderBy(d => d.PayDate);
                FindExcessOf9000PerEmployee(employeePayrolls, employeePriorPayrolls, SourceTotalTax, sourceExcess);
            }
            return payrolls;
        }

        /// <summary>
        /// Prior payrolls first reduce the room, down to zero at the least. Each quarter payroll
        /// then keeps, as Wages, only the part that goes past the room, and all its other parts are
        /// cleared. With no prior pay and payrolls of 5,000 and 5,000, the first drops to zero and
        /// leaves 4,000 of room, and the second keeps 1,000.
        /// </summary>
        private static void FindExcessOf9000PerEmployee(IEnumerable<Models.Payroll.PayrollCalculationModel> employeePayrolls, IEnumerable<Models.Payroll.PayrollCalculationModel> employeePriorPayrolls, decimal totalTax, decimal excess)
        {
            //Take out the prior amounts first
            foreach (var payrollYTD in employeePriorPayrolls)
            {
                var localTotal = payrollYTD.Taxable.Sum();
                if (excess > 0)
                {
                    if (localTotal < excess)
                    {
                        excess = excess - localTotal;
                    }
                    else
                    {
                        excess = 0;
                    }
                }
            }

            foreach (var payrollYTD in employeePayrolls)
            {
                var localTotal = payrollYTD.Taxable.Sum();

                // totalTax adds up quarter payrolls only, while excess shrinks, so this test can
                // pass early; the next check then decides how much is kept.
                totalTax += localTotal;

                if (totalTax >= excess)
                {
                    // When the room is larger than this payroll, the whole payroll is still under
                    // the limit and nothing is kept.
                    if (excess > localTotal)
                    {
                        payrollYTD.Taxable.Wages = 0.0m;
                    }
                    else
                    {
                        payrollYTD.Taxable.Wages = localTotal - excess;
                    }

                    payrollYTD.Taxable.Commissions = 0.0m;
                    payrollYTD.Taxable.Allowances = 0.0m;
                    payrollYTD.Taxable.Tips = 0.0m;
                    payrollYTD.Taxable.Other = 0.0m;
                    payrollYTD.Taxable.Total = payrollYTD.Taxable.Sum();
                }
                else
                {
                    // Payrolls still under the limit keep no wages.
                    payrollYTD.Taxable.Wages = 0.0m;
                    payrollYTD.Taxable.Commissions = 0.0m;
                    payrollYTD.Taxable.Allowances = 0.0m;
                    payrollYTD.Taxable.Tips = 0.0m;
                    payrollYTD.Taxable.Other = 0.0m;
                    payrollYTD.Taxable.Total = payrollYTD.Taxable.Sum();
                }

                // The room shrinks by each payroll's full total after the payroll is rewritten.
                if (excess > 0)
                {
                    if (localTotal < excess)
                    {
                        excess = excess - localTotal;
                    }
                    else
                    {
                        excess = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Changes each payroll in place so that Wages holds Taxable.Sum(), read before the other
        /// parts are cleared, and Total is recomputed. Each payroll is handled on its own, so the
        /// grouping and order don't change the result.
        /// </summary>
        public static List<Models.Payroll.PayrollCalculationModel> GetChauffeursPayrolls(List<Models.Payroll.PayrollCalculationModel> payroll)
        {
            foreach (var employeeId in payroll.Select(e => e.EmployeeId).Distinct().ToList())
            {
                var employeePayrolls = payroll.Where(x => x.EmployeeId.In(new string[] { employeeId })).OrderBy(d => d.PayDate);

                foreach (var payrollYTD in employeePayrolls)
                {
                    payrollYTD.Taxable.Wages = payrollYTD.Taxable.Sum();
                    payrollYTD.Taxable.Commissions = 0.0m;
                    payrollYTD.Taxable.Allowances = 0.0m;
                    payrollYTD.Taxable.Tips = 0.0m;
                    payrollYTD.Taxable.Other = 0.0m;
                    payrollYTD.Taxable.Total = payrollYTD.Taxable.Sum();
                }
            }
            return payroll;
        }



        //Used for build the Unemployment and Disability Tax Form

        public UnemploymentAndDisability GetRegularForm(UnemploymentAndDisabilityCompanyInfo companyInformation, int quarter)
        {
            // Returns an empty form with months, quarter, year and company info when no
            // non-agricultural employee was paid on or after the quarter start.
            var app = Bus.Query<Application>(new ApplicationQuery());
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var _from = quarterDates[0];
            var to = quarterDates[1];

            var employees = GetEmployees(companyInformation.CompanyId);
            var regularEmpsIds = employees.Select(a => a.Id).ToList();

            // Payrolls from January 1 to the quarter end for every employee; the caps need the
            // whole year.
            var payrolls = GetPayrolls(companyInformation.CompanyId, regularEmpsIds, app.Year, null, to);
            // All non-agricultural employees, paid or not; this list is passed on unchanged for
            // the detail rows.
            var regularEmployeesIds = employees.Where(x => x.IsAgricultural != true).ToList();

            // Distinct ids of regular employees with a payroll on or after the quarter start,
            // matched on the raw id.
            var regularEmployeesIdsPayrolls = from q in payrolls
                                              join e in regularEmployeesIds on q.EmployeeId equals e.Id
                                              where q.PayDate >= _from
                                              group e by e.Id into geid
                                              select new Employee() { Id = geid.Key };

            // Ids that don't contain "employees" get the prefix, so "15" becomes "employees/15".
            string[] regularEmpsIdsPayroll = regularEmployeesIdsPayrolls.Select(a => a.Id.Contains("employees") ? a.Id : $"employees/{a.Id}").ToArray();
            // Every year-to-date payroll of those employees, including months before the quarter,
            // so the wage-base caps see earlier pay.
            var q2 = payrolls.Where(x => x.EmployeeId.In(regularEmpsIdsPayroll)).ToList();
            var lastPayroll = q2.OrderByDescending(p => p.PayDate).Select(s => s.PayDate).FirstOrDefault();

            if (q2.Count() == 0 || lastPayroll < _from)
            {
                return new UnemploymentAndDisability { Months = GetMonths(_from), Quarter = quarter, CompanyId = companyInformation.CompanyId, Year = Convert.ToInt32(app.Year), CompanyInformation = companyInformation };
            }

            var company = GetCompany(companyInformation.CompanyId);

            // Mapper.Map builds the calculation models that the Process methods copy and cap.
            var data = Mapper.Map<List<Models.Payroll.PayrollCalculationModel>>(q2);

            return ProcessRegularTaxReturn(data, regularEmployeesIds, companyInformation, company, app, quarter);


        }
        /// <summary>
        /// The agricultural form works like the regular one, but the payroll query is limited to
        /// agricultural employees from the start.
        /// </summary>
        public UnemploymentAndDisability GetAgricultureForm(UnemploymentAndDisabilityCompanyInfo companyInformation, int quarter)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var _from = quarterDates[0];
            var to = quarterDates[1];


            var employees = GetEmployees(companyInformation.CompanyId);

            var agricultureEmployeesIds = employees.Where(x => x.IsAgricultural).ToList();
            // Prefixed ids of every agricultural employee, used only for the payroll query.
            var agricultureEmpsIds = agricultureEmployeesIds.Select(a => a.Id.Contains("employees") ? a.Id : $"employees/{a.Id}").ToList();

            var payrolls = GetPayrolls(companyInformation.CompanyId, agricultureEmpsIds, app.Year, null, to);

            var agricultureEmployeesIdsPayrolls = from q in payrolls
                                                  join e in agricultureEmployeesIds on q.EmployeeId equals e.Id
                                                  where q.PayDate >= _from
                                                  group e by e.Id into geid
                                                  select new Employee() { Id = geid.Key };


            // The id list is narrowed to agricultural employees paid on or after the quarter
            // start.
            agricultureEmpsIds = agricultureEmployeesIdsPayrolls.Select(a => a.Id.Contains("employees") ? a.Id : $"employees/{a.Id}").ToList();
            var q2 = payrolls.Where(x => x.EmployeeId.In(agricultureEmpsIds)).ToList();
            var lastPayroll = q2.OrderByDescending(p => p.PayDate).Select(s => s.PayDate).FirstOrDefault();

            if (q2.Count() == 0 || lastPayroll < _from)
            {
                return new UnemploymentAndDisability { Months = GetMonths(_from), Quarter = quarter, CompanyId = companyInformation.CompanyId, Year = Convert.ToInt32(app.Year), CompanyInformation = companyInformation };
            }

            var company = GetCompany(companyInformation.CompanyId);

            var data = Mapper.Map<List<Models.Payroll.PayrollCalculationModel>>(q2);
            // All agricultural employees are passed for the detail rows; rows with zero quarter
            // wages are dropped there.
            return ProcessAgricultureTaxReturn(data, agricultureEmployeesIds, companyInformation, company, app, quarter);
        }

        /// <summary>
        /// Recomputes the regular contributions, the special assessment and the check amounts from
        /// the taxable wages already on the form, and returns the same form instance. Unemployment
        /// check = contribution + special assessment - credit; for example 680 + 34 - 100 = 614.
        /// </summary>
        public static UnemploymentAndDisability GetRegularTotals(UnemploymentAndDisability form)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());

            // A private disability plan sets rate B, the disability contribution and the
            // disability credit to zero.
            var maximumWageBase = form.CompanyInformation.QuarterRegularUnemploymentDisability != null && form.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan;

            RegularUnemploymentDisability staticData = form.CompanyInformation.QuarterRegularUnemploymentDisability;
            decimal contributionDueUnemploymentA = staticData == null ? 0.0m : staticData.UnemploymentPercentage;
            decimal contributionDueDisabilityB = staticData == null || maximumWageBase ? 0.0m : staticData.DisabilityPercentage;

            decimal contributionDueUnemployment = (form.TaxableWagesPaidUnemployment * (staticData == null ? 0.0m : staticData.UnemploymentPercentage / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);
            decimal contributionDueDisability = (form.TaxableWagesPaidDisability * (contributionDueDisabilityB == 0.0m ? 0m : contributionDueDisabilityB / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            decimal specialAssesmentA = form.CompanyInformation.QuarterRegularUnemploymentDisability == null ? 0.0m : form.CompanyInformation.QuarterRegularUnemploymentDisability.SpecialAssessmentPercentage;
            decimal specialAssesmentUnemployment = (form.TaxableWagesPaidUnemployment * (staticData == null ? 0.0m : staticData.SpecialAssessmentPercentage / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            if (form.CompanyInformation.QuarterRegularUnemploymentDisability != null && form.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan)
            {
                form.AmountOfCreditDisability = 0.0m;
            }

            form.ContributionDue_A = contributionDueUnemploymentA;
            form.ContributionDue_B = contributionDueDisabilityB;
            form.ContributionDueUnemployment = contributionDueUnemployment;
            form.ContributionDueDisability = contributionDueDisability;
            form.SpecialAssesment_A = specialAssesmentA;
            form.SpecialAssesmentUnemployment = specialAssesmentUnemployment;
            form.SpecialAssesmentDisability = 0.0m;
            form.AmountOfCheckUnemployment = form.ContributionDueUnemployment + form.SpecialAssesmentUnemployment - form.AmountOfCreditUnemployment;
            // The disability check is the contribution minus the credit when the contribution is
            // positive, and zero otherwise.
            form.AmountOfCheckDisability = (form.ContributionDueDisability > 0.0m ? form.ContributionDueDisability - form.AmountOfCreditDisability : 0.0m);


            return form;
        }

        /// <summary>
        /// Recomputes the agricultural unemployment contribution, special assessment and check on
        /// the same form instance; disability amounts are set to zero.
        /// </summary>
        public static UnemploymentAndDisability GetAgricultureTotals(UnemploymentAndDisability form)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());

            AgricultureUnemploymentDisability staticData = form.CompanyInformation.QuarterAgricultureUnemploymentDisability;
            decimal contributionDueUnemploymentA = staticData == null ? 0.0m : staticData.UnemploymentPercentage;
            decimal contributionDueUnemployment = (form.TaxableWagesPaidUnemployment * (staticData == null ? 0.0m : staticData.UnemploymentPercentage / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            decimal specialAssesmentA = form.CompanyInformation.QuarterAgricultureUnemploymentDisability == null ? 0.0m : form.CompanyInformation.QuarterAgricultureUnemploymentDisability.SpecialAssessmentPercentage;
            decimal specialAssesmentUnemployment = (form.TaxableWagesPaidUnemployment * (staticData == null ? 0.0m : staticData.SpecialAssessmentPercentage / 100m)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // The disability credit is cleared according to the regular record's private-plan
            // flag.
            if (form.CompanyInformation.QuarterRegularUnemploymentDisability != null && form.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan)
            {
                form.AmountOfCreditDisability = 0.0m;
            }

            form.ContributionDue_A = contributionDueUnemploymentA;
            form.ContributionDueUnemployment = contributionDueUnemployment;
            form.ContributionDueDisability = 0.0m;
            form.SpecialAssesment_A = specialAssesmentA;
            form.SpecialAssesmentUnemployment = specialAssesmentUnemployment;
            form.AmountOfCheckUnemployment = form.ContributionDueUnemployment + form.SpecialAssesmentUnemployment - form.AmountOfCreditUnemployment;
            form.AmountOfCheckDisability = 0.0m;

            return form;
        }

        /// <summary>
        /// Returns an empty list for quarter 0, when the year has no payrolls up to the quarter
        /// end, or when EmployeeType is neither Regular nor Agricultural. Otherwise it passes every
        /// payroll and the matching employees to the type's detail builder.
        /// </summary>
        public List<UnemploymentAndDisabilityDetailListModel> GetDetailList(UnemploymentAndDisability form)
        {
            var app = Bus.Query<Application>(new ApplicationQuery());
            if (form.Quarter == 0)
            {
                return new List<UnemploymentAndDisabilityDetailListModel>();
            }

            var quarterDates = DatesUtil.GetQuarterStartEndDates(form.Quarter, app.Year);
            var to = quarterDates[1];

            var employees = GetEmployees(form.CompanyId);

            var employeesId = employees.Select(a => a.Id).ToList();

            // Payrolls from January 1 to the quarter end for every employee; the builders split
            // them into the quarter and the earlier months.
            var payrolls = GetPayrolls(form.CompanyId, employeesId, app.Year, null, to);

            if (!payrolls.Any())
            {
                return new List<UnemploymentAndDisabilityDetailListModel>();
            }
            var company = GetCompany(form.CompanyId);

            var data = Mapper.Map<List<Models.Payroll.PayrollCalculationModel>>(payrolls);


            if (form.EmployeeType == EmployeeType.Regular)
            {
                var empsReg = employees.Where(x => x.IsAgricultural != true).ToList();
                return ProcessDetailListRegular(empsReg, data, company, app, form.Quarter);
            }

            if (form.EmployeeType == EmployeeType.Agricultural)
            {
                var empsAg = employees.Where(x => x.IsAgricultural).ToList();
                return ProcessDetailListAgriculture(empsAg, data, company, app, form.Quarter);
            }

            return new List<UnemploymentAndDisabilityDetailListModel>();
        }
    }
}
