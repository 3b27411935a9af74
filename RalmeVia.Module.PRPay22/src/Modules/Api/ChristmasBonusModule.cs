/*
 * Exposes two HTTP GET endpoints under the configured Christmas bonus route: one returns an
 * employee count for a company as JSON, and the other renders a bonus report file. The report
 * route queries application settings through the bus, asks CalculateChristmasBonus for rows, and
 * returns a bad-request message when none come back. Otherwise it passes the rows, the SSN masking
 * setting and the report type to GetReportBuilded. That method renders an RDL template to PDF or
 * Excel bytes and wraps them in a file response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models.Reports;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.RdlBuilder;
using simplyCQRS;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class ChristmasBonusModule : NancyModule
    {

        public ChristmasBonusModule() : base(RoutesConfig.Instance.ApiChrBonus)
        {
            Get["/info"] = _ =>
            {
                var chrBonus = new CalculateChristmasBonus();
                // The companyId query value is passed through as a string, and the JSON body is
                // whatever CalculateNumberOfEmployees returns.
                var result = chrBonus.CalculateNumberOfEmployees((string)Request.Query["companyId"]);
                return Response.AsJson(result, HttpStatusCode.OK);
            };

            Get["/report"] = _ =>
            {
                var chrBonus = new CalculateChristmasBonus();
                var applicationInfo = Bus.Query<Application>(new ApplicationQuery());
                int rType;
                // A missing rType becomes "0", and an unparsable one leaves rType at 0 because
                // TryParse fails. Only the value 2 switches to the post-reform data, message and
                // template.
                int.TryParse((string)Request.Query["rType"] ?? "0", out rType);
                var reportData = chrBonus.ChristmasBonusEmployeeReport((string)Request.Query["companyId"], applicationInfo, rType == 2);
                // The message is built before the emptiness check but is only used when no rows
                // exist.
                var noDataMessage = NoDataMessage(applicationInfo.SystemSetup.Preferences.LanguageId, rType == 2);
                if (reportData.Count == 0)
                    return Response.BadRequestAsJson(noDataMessage);
                bool forceDownload = Request.Query["forceDownload"];
                // The company name comes from the first row, and the check above guarantees at
                // least one row here.
                var companyName = reportData.Select(x => x.CompanyName).FirstOrDefault();
                var reportParams = new XmasReportParameters
                {
                    maskSSN = applicationInfo.SystemSetup.MaskSSN,
                    reportType = rType
                };
                // The template choice follows the same rType == 2 test as the data query, so the
                // rows and the template stay matched.
                var reportName = rType == 2 ? "ChristmasBonusReportLaw4.rdl" : "ChristmasBonusReport.rdl";
                return GetReportBuilded((string)Request.Query["eType"], companyName, reportParams, reportData, reportName, "dspayroll", (bool)forceDownload);
            };
        }

        private Response GetReportBuilded(string eType, string companyName, object reportParams, object dataSource, string reportName, string dataMember, bool forced)
        {
            // Only the exact value "pdf" yields PDF. Anything else, including a missing eType,
            // falls back to Excel, and the extension, format and MIME type all follow the same
            // test.
            var fileExt = eType == "pdf" ? ".pdf" : ".xls";
            var renderFormat = eType == "pdf" ? ExportType.Pdf : ExportType.Excel;
            var mimeType = eType == "pdf" ? "application/pdf" : "application/vnd.ms-excel";
            // Removes every non-word character so the name fits in a file name; for example,
            // "Acme, Inc." becomes "AcmeInc".
            companyName = System.Text.RegularExpressions.Regex.Replace(companyName, @"\W", string.Empty);
            var dataSet = new List<ReportSource>
            {
                new ReportSource
                {
                    // The data member is also used as the dataset name, so it has to match the
                    // dataset named in the RDL template.
                    DataMember = dataMember,
                    DataSourceId = "dsReport",
                    Name = dataMember,
                    Value = dataSource
                }
            };
            var reportFileName = string.Format("ChristmasBonusReport_{0}{1}", companyName, fileExt);
            var reportBuilder = new ReportBuilder
            {
                ReportDisplayName = "dspayment"
            };
            var rBytes = reportBuilder.SetRdlReportToBytes(reportParams, dataSet, reportName, renderFormat.ToString());
            var ms = new System.IO.MemoryStream(rBytes);
            // The stream is created up front and handed over through a factory, and the forced
            // flag is passed on to FileResponse.
            return new FileResponse(() => ms, mimeType, reportFileName, forced);
        }

        private string NoDataMessage(int languageId, bool isPostReform)
        {
            // Post-reform requests with no rows get a notice asking the user to mark newly hired
            // employees in their profiles, instead of the generic no-data message.
            if (isPostReform)
            {
                return languageId == (int)LanguageType.Spanish
                    ? "AVISO: De acuerdo a los cambios aprobados en la nueva Reforma Laboral para los empleados de nueva contratación, usted deberá ir al perfil del empleado y marcar a aquellos empleados que contrató en o después del 26 de enero de 2017."
                    : "NOTICE: Due to the changes approved in the new Labor Reform for newly recruited employees, you must go to the employee profile and mark those employees you hired on or after January 26, 2017.";
            }

            return MessageHelper.NoData(languageId);
        }
    }
}
