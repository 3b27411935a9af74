/*
 * Produces payroll and employee reports as file responses. Annual summary, exempt salaries and
 * deductions data go through GetEmployeePayrollsReport. That method adds a placeholder row for
 * each month of the period that has no payroll, picks the parameters and renders with the
 * "dspayroll" member. The individual report and the employee list skip the padding and send
 * ReportParameters that include sorting. The employee list comes from an EmployeeListReportSaga
 * run on the bus and is filtered by active state. Each path returns Report.ShowNoData when it has
 * no rows.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Module.PRPay22.RdlBuilder;
using Nancy;
using Raven.Abstractions.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Reports
{
    internal class PayrollsReports
    {
        public static Response GetEmployeePayrollsReport<T>(DataReportModel model, Application app, bool forced, List<T> payrolls) where T : IPayrollReport
        {
            // The empty check runs before padding, so a period with no payrolls at all shows the
            // no-data message rather than a report made only of placeholder months.
            if (payrolls.Count == 0) return Report.ShowNoData();

            // Both arrays hold the period's months from Report.GetAllMonths. There are six (July
            // to December) when the selected year is the year before the application year, and
            // twelve otherwise.
            var missingMonths = Report.GetAllMonths(model);

            var selected = Report.GetAllMonths(model);
            //Get missing months:
            var result = selected;
            // Drops every month whose month number matches any payroll's PayDate; years are not
            // compared. With twelve months and payrolls in January and March, ten months remain.
            foreach (var monthsUsed in payrolls)
            {
                var monthsDb = missingMonths;
                foreach (var monthToCompare in monthsDb)
                {
                    if (monthsUsed.PayDate.Month == monthToCompare.Month)
                    {
                        result = result.Where(val => val != monthToCompare).ToArray();
                    }
                }
            }

            // Appends one placeholder model per remaining month to the caller's list, so the list
            // passed in is changed. The cast throws at run time if the mapping returns something
            // that is not a T.
            result.ForEach(x =>
            {
                var date = x;
                payrolls.Add((T) PayrollsModelsMapping.GetPayrollReportModel(model, date));
            });

            var reportParams = GetParameters(model, app);

            return Report.GetReport(model, reportParams, payrolls, PayrollsModelsMapping.GetPayrollReportName(model), "dspayroll", forced);
        }

        private static object GetParameters(DataReportModel model, Application app)
        {
            object reportParams;
            // Only an annual summary of employee reports gets AnnualReportParameters, with
            // IsIndividual true for any filter except All. Every other combination sends just the
            // language.
            if (model.PeriodSelectionId == ReportPeriodType.AnnualSummary && model.DataSelectionPayrollType == ReportEmployeeType.EmployeeReports)
            {
                reportParams = new AnnualReportParameters()
                {
                    languageId = app.SystemSetup.Preferences.LanguageId,
                    IsIndividual = model.ReportEmployeeType != ReportEmployeeFilterType.All,
                    maskSSN = app.SystemSetup.MaskSSN

                };
            }
            else
            {
                reportParams = new ReportParametersLanguageOnly()
                {
                    languageId = app.SystemSetup.Preferences.LanguageId
                };
            }

            return reportParams;
        }

        public static Response GetPayrollEmployeeAnnualSummaryReport(DataReportModel model, Application app, bool forced)
        {
            var employeesPayrolls = PayrollsModelsMapping.GetAllEmployeesPayrollAnnualSummary(model);
            return GetEmployeePayrollsReport(model, app, forced, employeesPayrolls);
        }

        public static Response GetPayrollEmployeeIndividualReport(DataReportModel model, Application app, bool forced)
        {
            var employeesPayrolls = PayrollsModelsMapping.GetEmployeePayrollIndividual(model);
            // Unlike the shared path, this report gets no placeholder rows for missing months.
            if (employeesPayrolls.Count == 0) return Report.ShowNoData();
            var reportParams = new ReportParameters()
            {
                languageId = app.SystemSetup.Preferences.LanguageId,
                sortby = model.SortTypeSelectionId,
                maskSSN = app.SystemSetup.MaskSSN
            };

            return Report.GetReport(model, reportParams, employeesPayrolls, PayrollsModelsMapping.GetPayrollReportName(model), "dspayroll", forced);
        }

        public static Response GetPayrollEmployeeListReport(DataReportModel model, Application app, bool forced)
        {
            var query = new EmployeeListReportSaga
            {
                CompanyId = model.CompanyId
            };

            var employeesReport = Bus.Execute<List<EmployeeListReportModel>>(query);
            // Active keeps the rows with IsInactive false and Inactive keeps the rest. Any other
            // filter, such as All, keeps every row. The no-data check runs after this filtering.
            switch (model.ReportEmployeeType)
            {
                case ReportEmployeeFilterType.Active:
                    employeesReport =
                        employeesReport.Where(x => !x.IsInactive).ToList();
                    break;
                case ReportEmployeeFilterType.Inactive:
                    employeesReport =
                        employeesReport.Where(x => x.IsInactive).ToList();
                    break;
            }
            if (employeesReport.Count == 0) return Report.ShowNoData();
            var reportParams = new ReportParameters()
            {
                languageId = app.SystemSetup.Preferences.LanguageId,
                maskSSN = app.SystemSetup.MaskSSN,
                sortby = model.SortTypeSelectionId
            };
            // Uses the "dsemployee" data member instead of "dspayroll".
            return Report.GetReport(model, reportParams, employeesReport, PayrollsModelsMapping.GetPayrollReportName(model), "dsemployee", forced);
        }

        public static Response GetPayrollExemptSalariesReport(DataReportModel model, Application app, bool forced)
        {
            // Goes through the month-padding path, as the deductions report does.
            var employeesPayrolls = PayrollsModelsMapping.GetPayrollExemptSalaries(model);
            return GetEmployeePayrollsReport(model, app, forced, employeesPayrolls);
        }

        public static Response GetPayrollDeductionsReport(DataReportModel model, Application app, bool forced)
        {
            var employeesPayrolls = PayrollsModelsMapping.GetPayrollDeductions(model);
            return GetEmployeePayrollsReport(model, app, forced, employeesPayrolls);
        }
    }
}
