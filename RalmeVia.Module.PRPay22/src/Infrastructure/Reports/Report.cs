/*
 * Shared report plumbing. GetReport renders a report definition to bytes and wraps them in a file
 * response whose name comes from the selections in DataReportModel. The other helpers read the
 * Application through an ApplicationQuery on the bus. They use it to pick the language of the
 * no-data message and to work out the period. GetAllMonths lists the first day of each month, and
 * GetFromThruDates gives the from and thru bounds. Both limit the year before the application year
 * to July through December. GetEmployees loads a company's employees through a query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Module.PRPay22.RdlBuilder;
using Nancy;
using RalmeVia.Utils.CustomResponses;
using simplyCQRS;
using ModulePRPay22Employee = RalmeVia.Module.PRPay22.Data.Entities.Employee;

namespace RalmeVia.Module.PRPay22.Infrastructure.Reports
{
    internal class Report
    {
        public static Response GetReport(DataReportModel model, object reportParams,
            object dataSource, string reportName, string dataMember, bool force)
        {
            var fileName = GenerateFileName(model);

            // A single data source whose member and name are both set to dataMember, with the
            // fixed id "dsReport".
            var reportSources = new List<ReportSource>()
            {
                new ReportSource()
                {
                    DataMember = dataMember,
                    DataSourceId = "dsReport",
                    Name = dataMember,
                    Value = dataSource
                }
            };

            // Excel exports get the Excel content type; every other export type is sent as PDF.
            var contentType = model.ExportType == ExportType.Excel
                ? "application/vnd.ms-excel"
                : "application/pdf";

            // The display name is "dspayment" for every report, and the export type's enum name is
            // passed as the render format.
            var rdl = new ReportBuilder
            {
                ReportDisplayName = "dspayment"
            }.SetRdlReportToBytes(reportParams, reportSources, reportName, model.ExportType.ToString());

            var ms = new MemoryStream(rdl);
            
            // The factory returns the same MemoryStream on every call. The last flag is true
            // whenever force is set or the export is Excel.
            return new FileResponse(() => ms, contentType, fileName, force || model.ExportType == ExportType.Excel);
        }

        private static string GenerateFileName(DataReportModel model)
        {
            // Employees reports start with "Payrolls" and every other data selection with
            // "Payments". A matching sub-type name is then appended.
            var reportPrefix = model.DataSelectionId == ReportType.Employees ? "Payrolls" : "Payments";

            switch (model.DataSelectionId)
            {
                case ReportType.Employees:
                    switch (model.DataSelectionPayrollType)
                    {
                        case ReportEmployeeType.DeductionsReports:
                            reportPrefix = $"{reportPrefix}Deductions";
                            break;
                        case ReportEmployeeType.EmployeeList:
                            reportPrefix = $"{reportPrefix}EmployeeList";
                            break;
                        case ReportEmployeeType.ExemptSalaries:
                            reportPrefix = $"{reportPrefix}ExemptSalaries";
                            break;
                    }
                    break;
                case ReportType.Contractors:
                    switch (model.DataSelectionPaymentType)
                    {
                        case ReportContractorType.ContractorList:
                            reportPrefix = $"{reportPrefix}ContractorList";
                            break;
                    }
                    break;
            }
            // Annual summaries add "AnnualSummary" after the sub-type, for example
            // "PayrollsDeductionsAnnualSummary".
            reportPrefix = model.PeriodSelectionId == ReportPeriodType.AnnualSummary
               ? $"{reportPrefix}AnnualSummary"
               : reportPrefix;
            // For contractor reports a type other than None is put before the name, e.g.
            // "X_PaymentsReport_...".
            if(model.DataSelectionInformativeType != InformativeType.None) {
              reportPrefix = model.DataSelectionId == ReportType.Contractors ? $"{model.DataSelectionInformativeType}_{reportPrefix}" : reportPrefix;
            }
            var extension = model.ExportType == ExportType.Pdf ? ".pdf" : ".xls";
            // \W drops each non-word character, so "Acme, Inc." becomes "AcmeInc". A null
            // CompanyName makes Regex.Replace throw.
            var modifiedCompanyName = Regex.Replace(model.CompanyName, @"\W", string.Empty);
            var fileName = $"{reportPrefix}Report_{modifiedCompanyName}{extension}";
            // List reports lose their "Payrolls" or "Payments" word; for example, an employee list
            // PDF becomes "EmployeeListReport_AcmeInc.pdf". These checks look only at the payroll
            // and payment types, not at DataSelectionId, and replace every occurrence in the whole
            // name.
            fileName = model.DataSelectionPayrollType == ReportEmployeeType.EmployeeList ? fileName.Replace("Payrolls", ""): fileName;
            fileName = model.DataSelectionPaymentType == ReportContractorType.ContractorList ? fileName.Replace("Payments", ""): fileName;
            return fileName;

        }

        public static Response ShowNoData()
        {
            var query = new ApplicationQuery();
            var application = Bus.Query<Application>(query);
            // English gets the English message; any other language id gets the Spanish one, which
            // contains an HTML entity.
            var response = application.SystemSetup.Preferences.LanguageId == (int)Language.English ? "No data was found with the selection criteria." : "No se encontraron datos con los criterios de selecci&oacute;n";
            var result = $"<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>{response}</span></center>";
            // The HTML string becomes a Response through Nancy's implicit conversion from string.
            return result;
        }

        public static DateTime[] GetAllMonths(DataReportModel model)
        {
            var query = new ApplicationQuery();
            var application = Bus.Query<Application>(query);
            // int.Parse throws if DataSelectionYear is not a number.
            DateTime fromdJanuary = new DateTime(int.Parse(model.DataSelectionYear), 1, 1);
            DateTime fromJFebruary = new DateTime(int.Parse(model.DataSelectionYear), 2, 1);
            DateTime fromMarch = new DateTime(int.Parse(model.DataSelectionYear), 3, 1);
            DateTime fromApril = new DateTime(int.Parse(model.DataSelectionYear), 4, 1);
            DateTime fromMay = new DateTime(int.Parse(model.DataSelectionYear), 5, 1);
            DateTime fromJune = new DateTime(int.Parse(model.DataSelectionYear), 6, 1);
            DateTime fromJuly = new DateTime(int.Parse(model.DataSelectionYear), 7, 1);
            DateTime fromAugust = new DateTime(int.Parse(model.DataSelectionYear), 8, 1);
            DateTime fromSeptember = new DateTime(int.Parse(model.DataSelectionYear), 9, 1);
            DateTime fromOctober = new DateTime(int.Parse(model.DataSelectionYear), 10, 1);
            DateTime fromNovember = new DateTime(int.Parse(model.DataSelectionYear), 11, 1);
            DateTime fromDecember = new DateTime(int.Parse(model.DataSelectionYear), 12, 1);

            // The string comparison picks July through December when the selected year is one less
            // than the application year. Any other year gives all twelve months of that year.
            if (model.DataSelectionYear == (int.Parse(application.Year) - 1).ToString())
            {
                return new[]
                {
                  fromJuly, fromAugust, fromSeptember, fromOctober, fromNovember, fromDecember
                };
            }
            return new[] {
                fromdJanuary, fromJFebruary, fromMarch, fromApril, fromMay, fromJune, fromJuly, fromAugust, fromSeptember,
                fromOctober, fromNovember, fromDecember
            };
        }
        public static DateTime?[] GetFromThruDates(DataReportModel model)
        {
            var query = new ApplicationQuery();
            var application = Bus.Query<Application>(query);
            var app = int.Parse(application.Year);
            // A single filled date is copied into the empty one, giving a one-day range. This
            // writes back into the model.
            if (string.IsNullOrEmpty(model.DateFrom) && !string.IsNullOrEmpty(model.DateTo)) model.DateFrom = model.DateTo; // When User does not filled dateFrom field
            if (!string.IsNullOrEmpty(model.DateFrom) && string.IsNullOrEmpty(model.DateTo)) model.DateTo = model.DateFrom; // When User does not filled dateTo field
            //Annual Summary
            if (model.PeriodSelectionId == ReportPeriodType.AnnualSummary)
            {
                DateTime? fromDateAnnual;
                DateTime? thruDateAnnual;
                // The annual summary ignores DateFrom and DateTo. The year before the application
                // year covers July 1 to December 31 of that year. Every other selected year maps
                // to the whole application year, not to the selected year.
                if (model.DataSelectionYear == (app - 1).ToString())
                {
                    fromDateAnnual = new DateTime(app - 1, 7, 1);
                    thruDateAnnual = new DateTime(app - 1, 12, 31);
                }

                else
                {
                    fromDateAnnual = new DateTime(app, 1, 1);
                    thruDateAnnual = new DateTime(app, 12, 31);
                }

                return new[] { fromDateAnnual, thruDateAnnual };
            }
            DateTime? fromDate;
            DateTime? thruDate;
            if (!string.IsNullOrEmpty(model.DateFrom) && !string.IsNullOrEmpty(model.DateTo))
            {
                // DateTime.Parse uses the current culture and throws on text it cannot read.
                fromDate = DateTime.Parse(model.DateFrom);
                thruDate = DateTime.Parse(model.DateTo);
                // A reversed range collapses to the thru date. For example, from the 10th thru the
                // 5th of a month makes both bounds the 5th.
                if (fromDate > thruDate)
                {
                    fromDate = thruDate;
                }
            }
            else
            {
                // With no dates given, the same year rules as the annual summary apply.
                if (model.DataSelectionYear == (app - 1).ToString())
                {
                    fromDate = new DateTime(app - 1, 7, 1);
                    thruDate = new DateTime(app - 1, 12, 31);
                }

                else
                {
                    fromDate = new DateTime(app, 1, 1);
                    thruDate = new DateTime(app, 12, 31);
                }
            }

            return new[] { fromDate, thruDate };
        }

        public static IEnumerable<ModulePRPay22Employee> GetEmployees(string companyId, bool includeInactives)
        {
            // IncludeInactives is passed into the query, and the result is materialized into a
            // list.
            var employees = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = companyId, IncludeInactives = includeInactives });
            return employees.Employees.ToList();
        }

    }

}
