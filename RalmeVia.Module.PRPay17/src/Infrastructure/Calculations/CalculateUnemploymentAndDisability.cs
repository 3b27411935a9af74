using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Abstractions.Extensions;
using Raven.Client.Linq;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    /// <summary>
    /// Has no fields. Every value comes from the method arguments or from bus queries made inside
    /// the methods, so calls share no state through the instance.
    /// </summary>
    public class CalculateUnemploymentAndDisability
    {
        /// <summary>
        /// Builds the regular-employee form from payroll models that run from the start of the year
        /// to the quarter end. Wages over the wage base are cut off by the accumulators, and only
        /// months from the quarter's first month on are summed. Unemployment and disability use
        /// separate employee lists and separate tip settings. The rates come from
        /// QuarterRegularUnemploymentDisability, and the disability rate is zero when the company
        /// has a private disability plan.
        /// </summary>
        private UnemploymentAndDisability ProcessRegularTaxReturn(IList<PayrollCalculationModel> payrollsYtd,
            IList<Employee> regularEmployees,
            UnemploymentAndDisabilityCompanyInfo companyInformation,
            Company company,
            Application app,
            int quarter)
        {
            // Element 0 is the quarter's first day and element 1 its last day. Every quarter
            // filter below depends on this pair.
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];
            // Normalizes ids to the "employees/{id}" form so they can match EmployeeId on the
            // payroll models. For example, "15" becomes "employees/15", while an id that already
            // has a slash is kept as it is. Shareholders are left out of the unemployment base.
            var employeesTax = regularEmployees.Where(x => !x.IsShareholder).Select(a => a.Id.Contains("/") ? a.Id : string.Format("employees/{0}", a.Id)).ToList();
            // Keeps employees who are neither shareholders nor household and who are regular, have
            // no chauffeur type, or have a chauffeur type other than 1. Besides shareholders and
            // household employees, this drops only non-regular employees whose chauffeur TypeId is
            // 1.
            var employeesDis = regularEmployees.Where(x => !x.IsShareholder && !x.IsHousehold && (x.IsRegular || !x.Chauffeur.TypeId.HasValue || x.Chauffeur.TypeId != 1)).Select(a => a.Id.Contains("/") ? a.Id : string.Format("employees/{0}", a.Id)).ToList();

            // Each tip flag is false when the company has no payroll preferences. The flags decide
            // whether Taxable.Tips joins every wage sum in this method.
            var includeTipsUnemploymentCompany = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2APRUnemployment;
            var includeTipsDisabilityCompany = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2BPRDisability;
            // Writes the company's tip settings onto the Application object passed in, so the
            // change stays on that object after this method returns.
            app.Payroll.Preferences.IncludeTipsLine2APRUnemployment = includeTipsUnemploymentCompany;
            app.Payroll.Preferences.IncludeTipsLine2BPRDisability = includeTipsDisabilityCompany;

            var privateDisabilityPlan = companyInformation.QuarterRegularUnemploymentDisability != null && companyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan;

            var taxablePayrollsFby = new List<PayrollCalculationModel>();
            // The accumulator overwrites wage parts on the objects it receives. Giving it Copy()
            // results leaves payrollsYtd uncapped for the totals and per-employee TotalWages
            // computed later.
            payrollsYtd.Where(x => x.EmployeeId.In(employeesTax)).ForEach(x => taxablePayrollsFby.Add(x.Copy()));

            var disabilityPayrollsFby = new List<PayrollCalculationModel>();
            payrollsYtd.Where(x => x.EmployeeId.In(employeesDis)).ForEach(y => disabilityPayrollsFby.Add(y.Copy()));

            // Each employee's payrolls are capped in pay-date order against one running wage base
            // for the year. Payrolls before the quarter therefore use up part of the base even
            // though they are not summed here.
            var unemploymentPayrolls = GetUnemploymentPayrollsAcumulator(taxablePayrollsFby, app, includeTipsUnemploymentCompany);
            // Compares month numbers only, so payrolls from the quarter's first month onward
            // count. Example with a wage base of 7,000: if 5,000 was paid earlier in the year and
            // 4,000 in this quarter, the accumulator leaves 2,000 on the quarter payroll, and that
            // is the amount summed here.
            var taxableWagesPaidUnemployment = unemploymentPayrolls.Where(x => x.PayDate.Month >= from.Month).Select(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0)).Sum();

            // ToList builds a new list, but it holds the same copied objects, which the disability
            // accumulator then caps against its own base.
            var disabilityPayrolls = GetDisabilityPayrollsAcumulator(disabilityPayrollsFby.ToList(), app, includeTipsDisabilityCompany);
            var taxableWagesPaidDisability = disabilityPayrolls.Where(x => x.PayDate.Month >= from.Month).Select(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsDisabilityCompany ? t.Taxable.Tips : 0)).Sum();

            // Holds the payrolls dated on or after the quarter's first day, compared as full
            // dates, whatever the quarter number. These are uncapped and cover every employee in
            // payrollsYtd, shareholders included.
            var q4Payrolls = payrollsYtd.Where(x => x.PayDate >= from).ToList();

            // Gives the number of distinct employees paid in each of the quarter's three months.
            var totalEmployees = TotalQuarterEmployees(q4Payrolls, from);
            // Gives the number of distinct employees with at least one payroll in the quarter.
            var employeesList = q4Payrolls.Select(x => x.EmployeeId).Distinct().Count();

            // Sums total uncapped wages for the quarter, rounded by RoundAway to the system's
            // number of decimals. It differs from the disability sum below only in whether tips
            // are added.
            var taxablePaidUnemploymentSum = q4Payrolls.Select(x => x.Taxable.Allowances + x.Taxable.Commissions + x.Taxable.Other + x.Taxable.Wages + (includeTipsUnemploymentCompany ? x.Taxable.Tips : 0)).Sum().RoundAway(app.SystemSetup.NumberRoundDecimals);
           
            var taxablePaidDisabilitySum = q4Payrolls.Select(x => x.Taxable.Allowances + x.Taxable.Commissions + x.Taxable.Other + x.Taxable.Wages + (includeTipsDisabilityCompany ? x.Taxable.Tips : 0)).Sum().RoundAway(app.SystemSetup.NumberRoundDecimals);

            var details = new List<UnemploymentAndDisabilityDetail>();
            foreach (var emp in regularEmployees)
            {
                var data = new UnemploymentAndDisabilityDetail();
                data.SSN = emp.SSN;
                data.LastName = emp.LastName.TrimStart();
                data.SecondLastName = emp.SecondLastName;
                data.FirstName = emp.FirstName;
                data.MiddleName = emp.MiddleName;
                // With a second last name the result is "Last Second, First Middle"; without one
                // it is "Last, First Middle". Only the first last name has its leading spaces
                // trimmed.
                data.EmployeeName = string.IsNullOrEmpty(emp.SecondLastName) ? string.Format("{0}, {1} {2}", emp.LastName.TrimStart(), emp.FirstName, emp.MiddleName) : string.Format("{0} {1}, {2} {3}", emp.LastName.TrimStart(), emp.SecondLastName, emp.FirstName, emp.MiddleName);
                // A missing chauffeur type becomes the enum value 0.
                data.ChauffeurType = (ChauffeurType)(emp.Chauffeur.TypeId ?? 0);
                // Is "N" when there is no W2PR record or it has no partial wages, and "S"
                // otherwise.
                data.PartialWages = emp.W2PR == null ? "N" : (emp.W2PR.HasPartialWages ? "S" : "N");
                data.IsInactive = emp.IsInactive;
                // Matches on emp.Id exactly as stored, not on the normalized ids built above.
                var ep = payrollsYtd.Where(x => x.EmployeeId.In(emp.Id)).OrderBy(d => d.PayDate);

                // Is uncapped and uses the unemployment tip setting. Only an exact zero skips the
                // employee, so negative totals still produce a row.
                data.TotalWages = ep.Where(x => x.PayDate.Month >= from.Month).Select(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0)).Sum();

                // Skips the employee before the capped amounts are computed, so employees with no
                // quarter pay never reach the details list.
                if (data.TotalWages == 0) continue;

                // The employee's capped unemployment wages for the quarter. Shareholders have no
                // entries in unemploymentPayrolls, so they sum to 0 here.
                data.Unemployment = unemploymentPayrolls.Where(x => x.EmployeeId.In(emp.Id)).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Select(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0)).Sum();
                data.Disability = disabilityPayrolls.Where(x => x.EmployeeId.In(emp.Id)).OrderBy(d => d.PayDate).Where(x => x.PayDate.Month >= from.Month).Select(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsDisabilityCompany ? t.Taxable.Tips : 0)).Sum();

                details.Add(data);
            }

            // Ordering is by SSN compared as a string.
            var sortedDetails = details.OrderBy(s => s.SSN).ToList();

            var quarterSelect = companyInformation.QuarterRegularUnemploymentDisability;

            // Applies the fixed factor 0.006 to capped unemployment wages and rounds the result.
            // For example, 2,000 × 0.006 = 12.
            var tax = (taxableWagesPaidUnemployment * (decimal)0.006).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // Percentages are stored as whole percent and divided by 100 before use. For example,
            // 2.4 on taxable wages of 10,000 gives 240.
            var taxPercentageA = quarterSelect == null ? 0 : quarterSelect.UnemploymentPercentage;
            var taxPercentageB = quarterSelect == null || privateDisabilityPlan ? 0 : quarterSelect.DisabilityPercentage;
            var taxA = (taxableWagesPaidUnemployment * (quarterSelect == null ? 0 : (quarterSelect.UnemploymentPercentage / 100))).RoundAway(app.SystemSetup.NumberRoundDecimals);
            var taxB = (taxableWagesPaidDisability * (taxPercentageB == 0 ? 0 : taxPercentageB / 100)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // The special assessment percentage is stored as whole percent. Its amount uses capped
            // unemployment wages only.
            var specialAssesmentA = ((companyInformation.QuarterRegularUnemploymentDisability == null) ? 0 : companyInformation.QuarterRegularUnemploymentDisability.SpecialAssessmentPercentage);
            var specialAssesmentAmount = (taxableWagesPaidUnemployment * (quarterSelect == null ? 0 : quarterSelect.SpecialAssessmentPercentage / 100)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            // The disability special assessment is always set to 0. The check amounts are left
            // unset here and are filled in by GetRegularTotals.
            var result = new UnemploymentAndDisability
            {
                Quarter = quarter,
                Year = Convert.ToInt32(app.Year),
                QuarterStart = from.ToString("MM/dd/yyyy"),
                QuarterEnd = to.ToString("MM/dd/yyyy"),
                Months = GetMonths(@from),
                CompanyId = company.Id,
                CompanyInformation = companyInformation,
                TotalQuarterEmployees = totalEmployees,
                TotalEmployees = employeesList,
                TotalWagesPaidUnemployment = taxablePaidUnemploymentSum,
                TotalWagesPaidDisability = taxablePaidDisabilitySum,
                TaxableWagesPaidUnemployment = taxableWagesPaidUnemployment,
                TaxableWagesPaidDisability = taxableWagesPaidDisability,
                FUTA = tax,
                ContributionDue_A = taxPercentageA,
                ContributionDue_B = taxPercentageB,
                ContributionDueUnemployment = taxA,
                ContributionDueDisability = taxB,
                SpecialAssesment_A = specialAssesmentA,
                SpecialAssesmentUnemployment = specialAssesmentAmount,
                SpecialAssesmentDisability = 0,
                Details = sortedDetails,
                EmployeeType = EmployeeType.Regular
            };
            return result;
        }

        /// <summary>
        /// Builds the agricultural form. Unlike the regular version, it applies no shareholder,
        /// household or chauffeur filter, and it caps only unemployment wages. Every disability
        /// amount and the disability percentage end up zero. The two gross totals differ only in
        /// which tip setting they use.
        /// </summary>
        private UnemploymentAndDisability ProcessAgricultureTaxReturn(IList<PayrollCalculationModel> payrollsYtd,
            IList<Employee> agricultureEmployees,
            UnemploymentAndDisabilityCompanyInfo companyInformation,
            Company company,
            Application app,
            int quarter)
        {
            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];

            var includeTipsUnemploymentCompany = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2APRUnemployment;
            var includeTipsDisabilityCompany = company.Preferences.Payroll != null && company.Preferences.Payroll.IncludeTipsLine2BPRDisability;

            // Holds the payrolls dated from the quarter's first day, used for employee counts and
            // uncapped gross totals.
            var q4Payrolls = payrollsYtd.Where(x => x.PayDate >= from).ToList();

            var totalEmployees = TotalQuarterEmployees(q4Payrolls, from);
            var employeesList = q4Payrolls.Select(x => x.EmployeeId).Distinct().Count();
            // Uncapped quarter wages using the unemployment tip setting.
            var grossWagesPaid = q4Payrolls.Sum(a => a.Taxable.Allowances + a.Taxable.Commissions + a.Taxable.Other + a.Taxable.Wages + (includeTipsUnemploymentCompany ? a.Taxable.Tips : 0)).RoundAway(app.SystemSetup.NumberRoundDecimals);
            // Uses the same uncapped sum but with the disability tip setting, so it differs from
            // grossWagesPaid only when the two tip flags differ.
            var grossWagesAfterMaximum = q4Payrolls.Sum(a => a.Taxable.Allowances + a.Taxable.Commissions + a.Taxable.Other + a.Taxable.Wages + (includeTipsDisabilityCompany ? a.Taxable.Tips : 0)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            var taxablePayrollsFby = new List<PayrollCalculationModel>();
            // Copies every payroll, because this form has no employee filter. The accumulator then
            // caps the copies rather than payrollsYtd.
            payrollsYtd.ForEach(x => taxablePayrollsFby.Add(x.Copy()));

            var unemploymentPayrolls = GetUnemploymentPayrollsAcumulator(taxablePayrollsFby, app, includeTipsUnemploymentCompany);

            var details = new List<UnemploymentAndDisabilityDetail>();
            foreach (var emp in agricultureEmployees)
            {
                var detail = new UnemploymentAndDisabilityDetail();
                detail.SSN = emp.SSN;
                detail.LastName = emp.LastName.TrimStart();
                detail.SecondLastName = emp.SecondLastName;
                detail.FirstName = emp.FirstName;
                detail.MiddleName = emp.MiddleName;
                detail.EmployeeName = string.IsNullOrEmpty(emp.SecondLastName) ? string.Format("{0}, {1} {2}", emp.LastName.TrimStart(), emp.FirstName, emp.MiddleName) : string.Format("{0} {1}, {2} {3}", emp.LastName.TrimStart(), emp.SecondLastName, emp.FirstName, emp.MiddleName);
                detail.ChauffeurType = (ChauffeurType)(emp.Chauffeur.TypeId ?? 0);
                detail.PartialWages = emp.W2PR == null ? "N" : (emp.W2PR.HasPartialWages ? "S" : "N");
                detail.IsInactive = emp.IsInactive;

                var ep = payrollsYtd.Where(x => x.EmployeeId.In(emp.Id)).OrderBy(d => d.PayDate);

                detail.TotalWages = ep.Where(a => a.PayDate.Month >= from.Month).Sum(t => t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + t.Taxable.Wages + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0));

                if (detail.TotalWages == 0) continue;

                // The employee's capped unemployment wages for the months from the quarter start
                // on.
                detail.Unemployment = unemploymentPayrolls.Where(x => x.EmployeeId.In(emp.Id)).OrderBy(d => d.PayDate).Where(a => a.PayDate.Month >= from.Month).Sum(t => t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + t.Taxable.Wages + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0));

                details.Add(detail);
            }

            var sortedDetails = details.OrderBy(s => s.SSN).ToList();

            // Uses the same month-only filter as the per-employee sums. It is the capped base for
            // every amount due below.
            var taxablePaySum = unemploymentPayrolls.Where(x => x.PayDate.Month >= from.Month).Sum(t => t.Taxable.Wages + t.Taxable.Allowances + t.Taxable.Commissions + t.Taxable.Other + (includeTipsUnemploymentCompany ? t.Taxable.Tips : 0));

            var quarterSelect = companyInformation.QuarterAgricultureUnemploymentDisability;
            var taxPercentageA = quarterSelect == null ? 0 : quarterSelect.UnemploymentPercentage;
            // The agricultural disability percentage and amount are fixed at zero.
            var taxPercentageB = 0;
            // Applies the fixed factor 0.006 to the capped unemployment wages. For example, 5,000
            // gives 30.
            var tax = (taxablePaySum * (decimal)0.006);
            var taxA = (taxablePaySum * (quarterSelect == null ? 0 : (quarterSelect.UnemploymentPercentage / 100))).RoundAway(app.SystemSetup.NumberRoundDecimals);
            var taxB = 0;

            var specialAssesmentA = ((companyInformation.QuarterAgricultureUnemploymentDisability == null) ? 0 : companyInformation.QuarterAgricultureUnemploymentDisability.SpecialAssessmentPercentage);
            var specialAssesmentAmount = (taxablePaySum * (quarterSelect == null ? 0 : quarterSelect.SpecialAssessmentPercentage / 100)).RoundAway(app.SystemSetup.NumberRoundDecimals);

            var result = new UnemploymentAndDisability
            {
                Quarter = quarter,
                Year = Convert.ToInt32(app.Year),
                QuarterStart = from.ToString("MM/dd/yyyy"),
                QuarterEnd = to.ToString("MM/dd/yyyy"),
                Months = GetMonths(@from),
                CompanyId = company.Id,
                CompanyInformation = companyInformation,
                TotalQuarterEmployees = totalEmployees,
                TotalEmployees = employeesList,
                TotalWagesPaidUnemployment = grossWagesPaid,
                TotalWagesPaidDisability = grossWagesAfterMaximum,
                TaxableWagesPaidDisability = taxPercentageB,
                FUTA = tax,
                ContributionDue_A = taxPercentageA,
                ContributionDueUnemployment = taxA,
                ContributionDueDisability = taxB,
                SpecialAssesment_A = specialAssesmentA,
                SpecialAssesmentUnemployment = specialAssesmentAmount,
                TaxableWagesPaidUnemployment = taxablePaySum,
                Details = sortedDetails,
                EmployeeType = EmployeeType.Agricultural
            };
            return result;
        }

        /// <summary>
        /// Counts distinct employees paid in each quarter month, matching on month number. For a
        /// quarter starting in April, entries 0, 1 and 2 count payrolls dated in months 4, 5 and 6.
        /// The caller passes only payrolls dated from the quarter start.
        /// </summary>
        private TotalEmployees[] TotalQuarterEmployees(IList<PayrollCalculationModel> payrolls, DateTime from)
        {
            return new[]
              {
                  new TotalEmployees {Number = 0, Total = payrolls.Where(a => a.PayDate.Month == from.Month).GroupBy(c => c.EmployeeId).Count()},
                  new TotalEmployees {Number = 1, Total = payrolls.Where(a => a.PayDate.Month == from.Month + 1).GroupBy(c => c.EmployeeId).Count()},
                  new TotalEmployees {Number = 2, Total = payrolls.Where(a => a.PayDate.Month == from.Month + 2).GroupBy(c => c.EmployeeId).Count()}
              };
        }

        /// <summary>
        /// Builds the detail list for regular employees. Rows from the stored form for this
        /// quarter, obtained through UnemploymentAndDisabilityQuery, supply CurrentQuarter and the
        /// unemployment and disability amounts. Uncapped totals from payrolls dated before the
        /// quarter's first month supply PriorQuarters. Rows are paired by SSN.
        /// </summary>
        private List<UnemploymentAndDisabilityDetailListModel> ProcessDetailListRegular(IList<Employee> employeesRegular,
            IList<PayrollCalculationModel> payrolls,
            Company company,
            Application app,
            int quarter)
        {

            // Quarter 0 has no dates to look up, so it returns an empty list at once.
            if (quarter == 0) return new List<UnemploymentAndDisabilityDetailListModel>();
          

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];

            var empsRegIds = employeesRegular.Select(a => a.Id.Contains("/") ? a.Id : string.Format("employees/{0}", a.Id)).ToArray();

            // Keeps only payrolls whose month is earlier than the quarter's first month, for these
            // employees. For quarter 1 this leaves nothing, so only the stored rows are returned.
            var selectedQuarterPayrolls = payrolls.Where(x => x.PayDate.Month < @from.Month && x.EmployeeId.In(empsRegIds)).ToList();

            var current = new UnemploymentAndDisability { Months = GetMonths(@from) };
            var prior = new UnemploymentAndDisability { Months = GetMonths(@from) };

            // Loads the stored form whenever any payroll was passed in. Missing Details become an
            // empty list.
            if (payrolls.Count() > 0)
            {
                var unemploymentAndDisability = simplyCQRS.Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery { CompanyId = company.Id, Quarter = quarter });
                prior.Details = unemploymentAndDisability.Details ?? new List<UnemploymentAndDisabilityDetail>();
            }

            if (selectedQuarterPayrolls.Count() > 0)
            {
                // Quarter 1 stays 1 and any other quarter steps back one. For quarter 3, the end
                // of quarter 2 becomes the month cutoff inside TaxReportDetailsPriorQuarters.
                var priorQuarter = quarter == 1 ? quarter : quarter - 1;
                current.Details = TaxReportDetailsPriorQuarters(employeesRegular, selectedQuarterPayrolls, app, priorQuarter);
            }

            // This branch runs only when there are earlier-month totals to pair with the stored
            // rows.
            if (current.Details != null && current.Details.Count() > 0)
            {

                var detailCurrent = new List<UnemploymentAndDisabilityDetailListModel>();
                var detailPrior = new List<UnemploymentAndDisabilityDetailListModel>();
                if (prior.Details != null)
                {
                    // The stored rows become detailCurrent, with TotalWages mapped to
                    // CurrentQuarter.
                    prior.Details.ForEach(a => detailCurrent.Add(new UnemploymentAndDisabilityDetailListModel { SSN = a.SSN, EmployeeName = a.EmployeeName, Unemployment = a.Unemployment, Disability = a.Disability, CurrentQuarter = a.TotalWages, IsInactive = a.IsInactive }));
                }
                else
                {
                    prior.Details = new[] { new UnemploymentAndDisabilityDetail() };
                }

                if (current.Details != null)
                {
                    // The earlier-month rows become detailPrior, with TotalWages mapped to
                    // PriorQuarters.
                    current.Details.ForEach(a => detailPrior.Add(new UnemploymentAndDisabilityDetailListModel { SSN = a.SSN, EmployeeName = a.EmployeeName, Unemployment = a.Unemployment, Disability = a.Disability, PriorQuarters = a.TotalWages, IsInactive = a.IsInactive }));
                }
                else
                {
                    current.Details = new[] { new UnemploymentAndDisabilityDetail() };
                }

                var detailsAll = new List<UnemploymentAndDisabilityDetailListModel>();

                // Each stored row yields one merged row per earlier-month row with the same SSN,
                // or one row with PriorQuarters 0 when none matches. Duplicate SSNs in detailPrior
                // therefore produce duplicate merged rows.
                foreach (var c in detailCurrent)
                {
                    var details = detailPrior.Where(p => p.SSN == c.SSN);
                    details.ForEach(p => detailsAll.Add(new UnemploymentAndDisabilityDetailListModel { SSN = c.SSN, EmployeeName = c.EmployeeName, CurrentQuarter = c.CurrentQuarter, PriorQuarters = p.PriorQuarters, Unemployment = c.Unemployment, Disability = c.Disability, IsInactive = c.IsInactive }));
                    if (details.Count() == 0) detailsAll.Add(new UnemploymentAndDisabilityDetailListModel { SSN = c.SSN, EmployeeName = c.EmployeeName, CurrentQuarter = c.CurrentQuarter, PriorQuarters = 0, Unemployment = c.Unemployment, Disability = c.Disability, IsInactive = c.IsInactive });
                }

                // Earlier-month rows with no stored match are added with zero unemployment and
                // disability amounts. Their CurrentQuarter is never set, so it keeps the model's
                // default value.
                foreach (var priorDetail in detailPrior)
                {
                    if (detailCurrent.Count(p => p.SSN == priorDetail.SSN) <= 0) detailsAll.Add(new UnemploymentAndDisabilityDetailListModel { SSN = priorDetail.SSN, EmployeeName = priorDetail.EmployeeName, CurrentQuarter = priorDetail.CurrentQuarter, PriorQuarters = priorDetail.PriorQuarters, Unemployment = 0, Disability = 0, IsInactive = priorDetail.IsInactive });
                }
                // Drops rows whose current and prior amounts cancel out or are both zero.
                return detailsAll.Where(dp => dp.CurrentQuarter + dp.PriorQuarters != 0).ToList();
            }
            else
            {
                // Without earlier-month totals, the stored rows are returned as they are, with no
                // zero filter and no prior amounts.
                var detailCurrent = new List<UnemploymentAndDisabilityDetailListModel>();

                prior.Details.ForEach(a => detailCurrent.Add(new UnemploymentAndDisabilityDetailListModel { SSN = a.SSN, EmployeeName = a.EmployeeName, Unemployment = a.Unemployment, Disability = a.Disability, CurrentQuarter = a.TotalWages, IsInactive = a.IsInactive }));

                return detailCurrent;
            }

        }

        /// <summary>
        /// Builds the detail list for agricultural employees along the same lines as the regular
        /// version. The stored form is loaded only when these employees have payrolls dated from
        /// the quarter start on. Rows found in both sources are paired with an inner join on SSN.
        /// Disability is always 0.
        /// </summary>
        private List<UnemploymentAndDisabilityDetailListModel> ProcessDetailListAgriculture(IList<Employee> agricultureEmps,
            IList<PayrollCalculationModel> payrolls,
            Company company,
            Application app,
            int quarter)
        {
            if (quarter == 0) return new List<UnemploymentAndDisabilityDetailListModel>();

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, app.Year);
            var from = quarterDates[0];

            var current = new UnemploymentAndDisability { Months = GetMonths(@from) };
            var prior = new UnemploymentAndDisability { Months = GetMonths(@from) };

            var agEmpsIds = agricultureEmps.Select(a => a.Id.Contains("/") ? a.Id : string.Format("employees/{0}", a.Id)).ToArray();

            // Keeps payrolls from months before the quarter's first month, for agricultural
            // employees only.
            var selectedQuarterPayrolls = payrolls.Where(x => x.PayDate.Month < @from.Month && x.EmployeeId.In(agEmpsIds)).ToList();

            
            if (payrolls.Where(x => x.PayDate >= from && x.EmployeeId.In(agEmpsIds)).ToList().Count() > 0)
            {
                var unemploymentAndDisability = simplyCQRS.Bus.Query<UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery { CompanyId = company.Id, Quarter = quarter });
                prior.Details = unemploymentAndDisability.Details ?? new List<UnemploymentAndDisabilityDetail>();
            }

            if (selectedQuarterPayrolls.Count() > 0)
            {
                // Quarter 1 stays 1 and any other quarter steps back one, in the same way as the
                // regular version.
                var priorQuarter = quarter == 1 ? quarter : quarter - 1;
                current.Details = TaxReportDetailsPriorQuarters(agricultureEmps, selectedQuarterPayrolls, app, priorQuarter);
            }

            if (current.Details != null && current.Details.Count() > 0)
            {
                var detailCurrent = new List<UnemploymentAndDisabilityDetailListModel>();
                var detailPrior = new List<UnemploymentAndDisabilityDetailListModel>();
                if (prior.Details != null) prior.Details.ForEach(a => detailCurrent.Add(new UnemploymentAndDisabilityDetailListModel { SSN = a.SSN, EmployeeName = a.EmployeeName, Unemployment = a.Unemployment, Disability = 0, CurrentQuarter = a.TotalWages, IsInactive = a.IsInactive }));
                current.Details.ForEach(a => detailPrior.Add(new UnemploymentAndDisabilityDetailListModel { SSN = a.SSN, EmployeeName = a.EmployeeName, Unemployment = a.Unemployment, Disability = 0, PriorQuarters = a.TotalWages, IsInactive = a.IsInactive }));
                
                // The inner join keeps only SSNs found in both lists, and the filter keeps pairs
                // whose combined wages are above zero. Stored rows with no earlier-month match are
                // not added back.
                IEnumerable<UnemploymentAndDisabilityDetailListModel> details =
                    (from c in detailCurrent
                     join p in detailPrior on c.SSN equals p.SSN
                     where c.CurrentQuarter + p.PriorQuarters > 0
                     select new { SSN = c.SSN, EmployeeName = c.EmployeeName, CurrentQuarter = c.CurrentQuarter, PriorQuarters = p.PriorQuarters, Unemployment = c.Unemployment, Disability = c.Disability, c.IsInactive })
                     .ToList()
                        .Select(qr => (new UnemploymentAndDisabilityDetailListModel { SSN = qr.SSN, EmployeeName = qr.EmployeeName, CurrentQuarter = qr.CurrentQuarter, Disability = 0, PriorQuarters = qr.PriorQuarters, Unemployment = qr.Unemployment, IsInactive = qr.IsInactive }));


                var detailList = details.ToList();

                // Adds earlier-month rows that have no stored match. Their unemployment and
                // disability are zero, and CurrentQuarter keeps the model's default value.
                foreach (var prelim in detailPrior)
                {
                    if (detailCurrent.Where(p => p.SSN == prelim.SSN).Count() > 0) continue;
                    detailList.Add(new UnemploymentAndDisabilityDetailListModel { SSN = prelim.SSN, EmployeeName = prelim.EmployeeName, CurrentQuarter = prelim.CurrentQuarter, PriorQuarters = prelim.PriorQuarters, Unemployment = 0, Disability = 0, IsInactive = prelim.IsInactive });
                }

                // Removes rows whose current and prior amounts sum to zero.
                return detailList.Where(dp => dp.CurrentQuarter + dp.PriorQuarters != 0).ToList();

            }

           
            // Without earlier-month totals, the stored rows are returned with PriorQuarters 0.
            // When nothing was loaded, the result is an empty list.
            var detail = new List<UnemploymentAndDisabilityDetailListModel>();
            if (prior.Details != null) prior.Details.ToList().ForEach(qr => detail.Add(new UnemploymentAndDisabilityDetailListModel
            {
                CurrentQuarter = qr.TotalWages,
                Disability = 0,
                EmployeeName = qr.EmployeeName,
                PriorQuarters = 0,
                SSN = qr.SSN,
                Unemployment = qr.Unemployment,
                IsInactive = qr.IsInactive
            }));
            return detail;
        }

        /// <summary>
        /// Caps each employee's unemployment wages against the year's wage base. The method works
        /// on payroll objects in place and returns the same list. Each employee gets a fresh
        /// remaining base, and payrolls are walked oldest first so earlier pay uses up the base.
        /// Once the base is reached, the remaining amount goes into Wages and the other parts are
        /// cleared, so later payrolls of that employee drop to zero wages.
        /// </summary>
        private static IList<PayrollCalculationModel> GetUnemploymentPayrollsAcumulator(IList<PayrollCalculationModel> unemploymentPayrolls, Application app, bool includeTipsUnemploymentCompany)
        {
            // Builds the list of distinct employees, so each one gets its own independent running
            // base.
            var empIds = unemploymentPayrolls.Select(e => e.EmployeeId).Distinct().ToList();
            decimal taxableWagesMaximum = app.Payroll.Values.LocalUnemploymentMaximumWageBase;
            foreach (var emp in empIds)
            {
                IOrderedEnumerable<PayrollCalculationModel> payrollsAccumulator = unemploymentPayrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(d => d.PayDate);
                var wagesMaximum = taxableWagesMaximum;

                foreach (var payroll in payrollsAccumulator)
                {
                    // Negative wages are counted as zero before they enter the running total.
                    payroll.Taxable.Wages = payroll.Taxable.Wages > 0 ? payroll.Taxable.Wages : 0;
                    var totalPaid = payroll.Taxable.Wages + payroll.Taxable.Allowances + payroll.Taxable.Commissions + payroll.Taxable.Other + (includeTipsUnemploymentCompany ? payroll.Taxable.Tips : 0);
                    // Total is set from Taxable.Sum() before the cap below changes any of the
                    // parts.
                    payroll.Taxable.Total = payroll.Taxable.Sum();
                    // Equal also takes the cap branch. For example, with 2,000 remaining and a
                    // payroll of 1,500 wages plus 500 commissions, Wages becomes 2,000,
                    // commissions 0 and remaining 0. Every later payroll then meets the condition
                    // with remaining 0.
                    if (totalPaid >= wagesMaximum)
                    {
                        payroll.Taxable.Wages = wagesMaximum;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        // Law324 is also cleared on payrolls that reach the cap, on top of the
                        // wage parts.
                        payroll.Informational.Law324 = 0;
                        wagesMaximum = 0;
                    }
                    else
                    {
                        // Under the cap, the payroll keeps its amounts and only lowers what is
                        // left of the base.
                        wagesMaximum -= totalPaid;
                    }
                }
            }
            return unemploymentPayrolls;
        }

        /// <summary>
        /// Caps disability wages per employee in the same pay-date-ordered way as the unemployment
        /// accumulator. It uses LocalDisabilityMaximumWageBase and the disability tip setting, and
        /// it modifies the given objects.
        /// </summary>
        private static IList<PayrollCalculationModel> GetDisabilityPayrollsAcumulator(IList<PayrollCalculationModel> disabilityPayrolls, Application app, bool includeTipsDisabilityCompany)
        {
            var empIds = disabilityPayrolls.Select(e => e.EmployeeId).Distinct().ToList();
            decimal disabilityMaximum = app.Payroll.Values.LocalDisabilityMaximumWageBase;
            foreach (var emp in empIds)
            {
                IOrderedEnumerable<PayrollCalculationModel> payrollsAccumulator = disabilityPayrolls.Where(x => x.EmployeeId.In(emp)).OrderBy(d => d.PayDate);
                var wageMaximum = disabilityMaximum;

                foreach (var payroll in payrollsAccumulator)
                {
                    payroll.Taxable.Wages = payroll.Taxable.Wages > 0 ? payroll.Taxable.Wages : 0;
                    var totalPaid = payroll.Taxable.Wages + payroll.Taxable.Allowances + payroll.Taxable.Commissions + payroll.Taxable.Other + (includeTipsDisabilityCompany ? payroll.Taxable.Tips : 0);
                    payroll.Taxable.Total = payroll.Taxable.Sum();
                    
                    // Reaching or passing the remaining base collapses the payroll to Wages equal
                    // to the remainder, and every later payroll of that employee becomes zero.
                    if (totalPaid >= wageMaximum)
                    {
                        payroll.Taxable.Wages = wageMaximum;
                        payroll.Taxable.Commissions = 0;
                        payroll.Taxable.Allowances = 0;
                        payroll.Taxable.Tips = 0;
                        payroll.Taxable.Other = 0;
                        payroll.Informational.Law324 = 0;
                        wageMaximum = 0;
                    } else {
						wageMaximum -= totalPaid;
                    }
                }
            }
            return disabilityPayrolls;
        }

        /// <summary>
        /// Returns the names of the three consecutive months starting at the given date. For
        /// example, a quarter starting October 1 gives October, November and December, numbered 0
        /// to 2.
        /// </summary>
        public MonthData[] GetMonths(DateTime _from)
        {
            var quarterFrom = _from;
            var quarterTo = _from.AddMonths(1);
            var quarterThree = _from.AddMonths(2);
            return new[]
                {
                new MonthData{Number = 0, Name = MonthName(quarterFrom.Month)},
                new MonthData{Number = 1, Name = MonthName(quarterTo.Month)},
                new MonthData{Number = 2, Name = MonthName(quarterThree.Month)}
                };
        }

        private static string MonthName(int month)
        {
            // Month 1 maps to index 0. A month outside 1–12 throws IndexOutOfRangeException.
            return new[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" }[month - 1];
        }

        /// <summary>
        /// Returns one detail row per employee with uncapped wages from payrolls whose month is at
        /// or before the end month of the chosen quarter, sorted by SSN. Employees with zero wages
        /// are kept. Unlike the form builders, it does not trim last names, and a payroll with no
        /// Taxable counts as 0.
        /// </summary>
        private static IList<UnemploymentAndDisabilityDetail> TaxReportDetailsPriorQuarters(IList<Employee> employees, IList<PayrollCalculationModel> payrollsYTD, Application app, int quarterSelected)
        {
            var dates = DatesUtil.GetQuarterStartEndDates(quarterSelected, app.Year);
            var to = dates[1];
            // Reads the tip setting from the Application object passed in, not from the company's
            // preferences.
            var includeTipsUnemploymentCompany = app.Payroll.Preferences.IncludeTipsLine2APRUnemployment;

            IList<UnemploymentAndDisabilityDetail> details = new List<UnemploymentAndDisabilityDetail>();

            foreach (var emp in employees)
            {
                var data = new UnemploymentAndDisabilityDetail();
                data.SSN = emp.SSN;
                data.LastName = emp.LastName;
                data.SecondLastName = emp.SecondLastName;
                data.FirstName = emp.FirstName;
                data.MiddleName = emp.MiddleName;
                data.EmployeeName = string.IsNullOrEmpty(emp.SecondLastName) ? string.Format("{0}, {1} {2}", emp.LastName, emp.FirstName, emp.MiddleName) : string.Format("{0} {1}, {2} {3}", emp.LastName, emp.SecondLastName, emp.FirstName, emp.MiddleName);
                data.PartialWages = emp.W2PR == null ? "N" : (emp.W2PR.HasPartialWages ? "S" : "N");
                data.IsInactive = emp.IsInactive;
                IOrderedEnumerable<PayrollCalculationModel> payrolls = payrollsYTD.Where(x => x.EmployeeId.In(emp.Id)).OrderBy(d => d.PayDate);

                data.TotalWages = payrolls.Where(a => a.PayDate.Month <= to.Month).Sum(x => x.Taxable == null ? 0 : x.Taxable.Allowances + x.Taxable.Commissions + x.Taxable.Other + x.Taxable.Wages + (includeTipsUnemploymentCompany ? x.Taxable.Tips : 0));

                details.Add(data);
            }
            return details.OrderBy(s => s.SSN).ToList();
        }

        private Company GetCompany(string companyId)
        {
            var company = simplyCQRS.Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
            return company;
        }

        private IList<Employee> GetEmployees(string companyId)
        {
            // Includes inactive employees, so their rows can still appear on the form and carry
            // IsInactive.
            return simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = true }).Employees.ToList();
        }

        private IList<Payroll> GetPayrolls(string companyId, List<string> employeesId, string appYear, DateTime? from, DateTime to)
        {
            // int.Parse throws if the application year is not a plain integer.
            var yr = int.Parse(appYear);
            return simplyCQRS.Bus.Query<PayrollsByEmployeesIdByPayDateFromToQueryResult>(new PayrollsByEmployeesIdByPayDateFromToQuery { CompanyId = companyId, EmployeesId = employeesId, Year = yr, PayDateFrom = from, PayDateTo = to }).Payrolls.ToList();
        }


        /// <summary>
        /// Builds the regular form for a quarter. It loads every employee and their payrolls up to
        /// the quarter end, keeps non-agricultural employees with at least one payroll in the
        /// quarter, and hands all of those employees' payrolls for the year so far to
        /// ProcessRegularTaxReturn.
        /// </summary>
        public UnemploymentAndDisability GetRegularForm(UnemploymentAndDisabilityCompanyInfo companyInformation, int quarter)
        {
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, application.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];

            IList<Employee> employees = GetEmployees(companyInformation.CompanyId);

            var ids = employees.Select(a => a.Id).ToList();
            // The from date is null, so payrolls are fetched up to the quarter end with no lower
            // date bound.
            var payrolltmp = GetPayrolls(companyInformation.CompanyId, ids, application.Year, null, to);

            var regularEmployees = employees.Where(x => !x.IsAgricultural).ToList();

            // The join compares p.EmployeeId with the raw e.Id, and grouping by Id leaves one
            // Employee per person paid in the quarter. Only Id is filled on these objects.
            var regularEmployeesWithPayroll = (from p in payrolltmp
                                               join e in regularEmployees on p.EmployeeId equals e.Id
                                               where p.PayDate >= @from
                                               group e by new { e.Id } into geid
                                               select new Employee { Id = geid.Key.Id }).ToList();

            // Adds the "employees/" prefix to ids that do not already contain "employees".
            var regularEmpsIds = regularEmployeesWithPayroll.Select(a => a.Id.Contains("employees") ? a.Id : string.Format("employees/{0}", a.Id)).ToArray();

            // Keeps the full year-to-date payroll history of quarter-paid employees, so the
            // accumulators can charge earlier payrolls against the wage base.
            var payrollement = payrolltmp.Where(x => x.EmployeeId.In(regularEmpsIds)).ToList();

            // With no payrolls, FirstOrDefault yields DateTime.MinValue, which is also below from.
            DateTime latestPayroll = payrollement.OrderByDescending(p => p.PayDate).Select(s => s.PayDate).FirstOrDefault();
            if (payrollement.Count() == 0 || latestPayroll < from)
            {
                // The bare form carries only months, quarter, company, year and company
                // information, with no totals or details.
                var result = new UnemploymentAndDisability { Months = GetMonths(from), Quarter = quarter, CompanyId = companyInformation.CompanyId, Year = Convert.ToInt32(application.Year), CompanyInformation = companyInformation };
                return result;
            }

            var company = GetCompany(companyInformation.CompanyId);
            var payrolls = Mapper.Map<List<PayrollCalculationModel>>(payrollement);
            // All regular employees are passed, not only those paid in the quarter. Those with
            // zero quarter wages are dropped inside ProcessRegularTaxReturn.
            return ProcessRegularTaxReturn(payrolls, regularEmployees, companyInformation, company, application, quarter);
        }

        /// <summary>
        /// Builds the agricultural form in the same way as GetRegularForm. Here the employee ids
        /// are normalized before the payroll query, and only agricultural employees are loaded into
        /// it.
        /// </summary>
        public UnemploymentAndDisability GetAgricultureForm(UnemploymentAndDisabilityCompanyInfo companyInformation, int quarter)
        {
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());

            var quarterDates = DatesUtil.GetQuarterStartEndDates(quarter, application.Year);
            var from = quarterDates[0];
            var to = quarterDates[1];

            var agriEmployees = GetEmployees(companyInformation.CompanyId).Where(x => x.IsAgricultural).ToList();
            var agricultureEmpsIds = agriEmployees.Select(a => a.Id.Contains("employees") ? a.Id : string.Format("employees/{0}", a.Id)).ToList();

            var payrolltmp = GetPayrolls(companyInformation.CompanyId, agricultureEmpsIds, application.Year, null, to);

            

            var agricultureEmployeesWithPayroll = (from p in payrolltmp
                                                   join e in agriEmployees on p.EmployeeId equals e.Id
                                                   where p.PayDate >= @from
                                                   group e by new { e.Id } into geid
                                                   select new Employee { Id = geid.Key.Id }).ToList();
            // Narrows the id list to agricultural employees paid in the quarter, so payrollement
            // keeps their full year-to-date payrolls.
            agricultureEmpsIds = agricultureEmployeesWithPayroll.Select(a => a.Id.Contains("employees") ? a.Id : string.Format("employees/{0}", a.Id)).ToList();
            var payrollement = payrolltmp.Where(x => x.EmployeeId.In(agricultureEmpsIds)).ToList();

            DateTime latestPayroll = payrollement.OrderByDescending(p => p.PayDate).Select(s => s.PayDate).FirstOrDefault();
            // An empty list gives DateTime.MinValue, so either condition returns the bare form.
            if (payrollement.Count() == 0 || latestPayroll < from)
            {
                var result = new UnemploymentAndDisability { Months = GetMonths(from), Quarter = quarter, CompanyId = companyInformation.CompanyId, Year = Convert.ToInt32(application.Year), CompanyInformation = companyInformation };
                return result;
            }

            var company = GetCompany(companyInformation.CompanyId);
            var payrolls = Mapper.Map<List<PayrollCalculationModel>>(payrollement);
            return ProcessAgricultureTaxReturn(payrolls, agriEmployees, companyInformation, company, application, quarter);
        }

        /// <summary>
        /// Recomputes the amounts due on an existing regular form from its stored taxable wages,
        /// using the current quarter information and rounding. A private disability plan makes the
        /// disability percentage zero and resets the disability credit to 0. The method changes the
        /// form passed in and returns it.
        /// </summary>
        public static UnemploymentAndDisability GetRegularTotals(UnemploymentAndDisability form)
        {
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());

            var privateDisabilityPlan = form.CompanyInformation.QuarterRegularUnemploymentDisability != null && form.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan;
            var quarterSelect = form.CompanyInformation.QuarterRegularUnemploymentDisability;
            decimal taxPercentageA = quarterSelect == null ? 0 : quarterSelect.UnemploymentPercentage;
            decimal taxPercentageB = quarterSelect == null || privateDisabilityPlan ? 0 : quarterSelect.DisabilityPercentage;
            decimal taxA = (form.TaxableWagesPaidUnemployment * (quarterSelect == null ? 0 : (quarterSelect.UnemploymentPercentage / 100))).RoundAway(application.SystemSetup.NumberRoundDecimals);
            decimal taxB = (form.TaxableWagesPaidDisability * (taxPercentageB == 0 ? 0 : taxPercentageB / 100)).RoundAway(application.SystemSetup.NumberRoundDecimals);

            var specialAssesmentA = ((form.CompanyInformation.QuarterRegularUnemploymentDisability == null) ? 0 : form.CompanyInformation.QuarterRegularUnemploymentDisability.SpecialAssessmentPercentage);
            var specialAssesmentAmount = (form.TaxableWagesPaidUnemployment * (quarterSelect == null ? 0 : quarterSelect.SpecialAssessmentPercentage / 100)).RoundAway(application.SystemSetup.NumberRoundDecimals);

          
            // reg refers to the same object as form, so the check amounts below read the values
            // just written to form.
            var reg = form;
            if (form.CompanyInformation.QuarterRegularUnemploymentDisability != null && form.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan)
            {
                reg.AmountOfCreditDisability = 0;
            }

            form.ContributionDue_A = taxPercentageA;
            form.ContributionDue_B = taxPercentageB;
            form.ContributionDueUnemployment = taxA;
            form.ContributionDueDisability = taxB;
            form.SpecialAssesment_A = specialAssesmentA;
            form.SpecialAssesmentUnemployment = specialAssesmentAmount;
            form.SpecialAssesmentDisability = 0;
            // Computed as contribution plus special assessment minus credit. For example, 240 + 10
            // − 50 = 200.
            form.AmountOfCheckUnemployment = reg.ContributionDueUnemployment + reg.SpecialAssesmentUnemployment - reg.AmountOfCreditUnemployment;
            // The disability check is the contribution minus the credit only when a contribution
            // is due, and 0 otherwise. For example, 150 − 20 = 130.
            form.AmountOfCheckDisability = reg.ContributionDueDisability > 0 ? reg.ContributionDueDisability - reg.AmountOfCreditDisability : 0;

            return form;
        }

        /// <summary>
        /// Recomputes the amounts due on an existing agricultural form. Disability contribution and
        /// check amount are fixed at 0, and the unemployment check is contribution plus special
        /// assessment minus credit. The method changes the form passed in and returns it.
        /// </summary>
        public static UnemploymentAndDisability GetAgricultureTotals(UnemploymentAndDisability form)
        {
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            var quarterSelect = form.CompanyInformation.QuarterAgricultureUnemploymentDisability;
            decimal taxPercentageA = quarterSelect == null ? 0 : quarterSelect.UnemploymentPercentage;
            decimal taxA = (form.TaxableWagesPaidUnemployment * (quarterSelect == null ? 0 : quarterSelect.UnemploymentPercentage / 100)).RoundAway(application.SystemSetup.NumberRoundDecimals);

            var specialAssesmentA = ((form.CompanyInformation.QuarterAgricultureUnemploymentDisability == null) ? 0 : form.CompanyInformation.QuarterAgricultureUnemploymentDisability.SpecialAssessmentPercentage);
            var specialAssesmentAmount = (form.TaxableWagesPaidUnemployment * (quarterSelect == null ? 0 : quarterSelect.SpecialAssessmentPercentage / 100)).RoundAway(application.SystemSetup.NumberRoundDecimals);

            var agr = form;
            if (form.CompanyInformation.QuarterRegularUnemploymentDisability != null && form.CompanyInformation.QuarterRegularUnemploymentDisability.HasPrivateDisabilityPlan)
            {
                agr.AmountOfCreditDisability = 0;
            }

            form.ContributionDue_A = taxPercentageA;
            form.ContributionDueUnemployment = taxA;
            form.ContributionDueDisability = 0;
            form.SpecialAssesment_A = specialAssesmentA;
            form.SpecialAssesmentUnemployment = specialAssesmentAmount;
            form.AmountOfCheckUnemployment = agr.ContributionDueUnemployment + agr.SpecialAssesmentUnemployment - agr.AmountOfCreditUnemployment;
            form.AmountOfCheckDisability = 0;
            return form;
        }

        /// <summary>
        /// Loads the employees and the payrolls up to the quarter end, then builds the detail list
        /// for the form's employee type. It returns an empty list for quarter 0, when there are no
        /// payrolls, or when the type is neither Regular nor Agricultural.
        /// </summary>
        public List<UnemploymentAndDisabilityDetailListModel> GetDetailList(UnemploymentAndDisability form)
        {
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            if (form.Quarter == 0) return new List<UnemploymentAndDisabilityDetailListModel>();

            var dates = DatesUtil.GetQuarterStartEndDates(form.Quarter, application.Year);
            var to = dates[1];

            IList<Employee> employees = GetEmployees(form.CompanyId);
            var ids = employees.Select(a => a.Id).ToList();
            // The from date is null, so the detail builders receive every payroll up to the
            // quarter end, both earlier months and the quarter itself.
            var payrolltmp = GetPayrolls(form.CompanyId, ids, application.Year, null, to);

            if (payrolltmp.Count() > 0)
            {
                var company = GetCompany(form.CompanyId);
                var payrolls = Mapper.Map<List<PayrollCalculationModel>>(payrolltmp);
                if (form.EmployeeType == EmployeeType.Regular)
                {
                    var regularEmployees = employees.Where(x => !x.IsAgricultural).ToList();
                    return ProcessDetailListRegular(regularEmployees, payrolls, company, application, form.Quarter);
                }
                if (form.EmployeeType == EmployeeType.Agricultural)
                {
                    var agricultureEmployees = employees.Where(x => x.IsAgricultural).ToList();
                    return ProcessDetailListAgriculture(agricultureEmployees, payrolls, company, application, form.Quarter);
                }
            }

            return new List<UnemploymentAndDisabilityDetailListModel>();
        }
    }
}
