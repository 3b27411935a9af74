/*
 * Serves two GET routes under the base path set in RoutesConfig. The info route returns a
 * Christmas bonus summary model as JSON. The report route loads the Application through a CQRS
 * query and computes per-employee rows with CalculateChristmasBonus. It then hands the rows to
 * GetReportBuilded, which renders the RDL report to bytes and returns them as a downloadable PDF
 * or Excel file.
 */
using Nancy;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Infrastructure.Calculations;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay16.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalmeVia.Module.PRPay16.Modules.Api
{
    public class ChristmasBonusModule : NancyModule
    {
        public ChristmasBonusModule() : base(RoutesConfig.Instance.ApiChrBonus)
        {
            Get["/info"] = o =>
            {
                var calculate = new CalculateChristmasBonus();
                ChristmasBonusReportModel result = calculate.CalculateNumberOfEmployees(o.companyId.ToString());
                return Response.AsJson(result);
            };

            Get["/report/{eType}"] = o =>
            {
                var calculate = new CalculateChristmasBonus();
                var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                List<ChristmasBonusEmployeeReport> reportDetail = calculate.ChristmasBonusEmployeeReport(o.companyId.ToString(), application);

                // An empty row list stops the request with a 400 "No Data" response before any
                // report rendering.
                if (reportDetail.Count == 0)
                    return Response.BadRequestAsJson("No Data");
                
                bool forceDownload = (bool)Request.Query["forceDownload"];
                
                // The list is known to be non-empty here, so this takes the first row's company
                // name.
                string companyName = reportDetail.Select(x => x.CompanyName).FirstOrDefault();
                // The application's MaskSSN setting is passed to the report as a parameter object.
                var parameters = new MaskSSNParameter { maskSSN = application.SystemSetup.MaskSSN };

                return GetReportBuilded(o.eType, companyName, parameters, reportDetail, "ChristmasBonusReport.rdl", "dspayroll", forceDownload);
            };
        }

        private Response GetReportBuilded(string eType, string companyName, object reportParams, object dataSource, string reportName, string dataMember, bool forced)
        {
            // Only the exact lowercase "pdf" selects PDF. Any other eType, such as "PDF" or "csv",
            // yields an Excel export with an .xls name.
            var extn = eType == "pdf" ? ".pdf" : ".xls";
            var exportType = eType == "pdf" ? ExportType.Pdf : ExportType.Excel;
            var contentType = eType == "pdf" ? "application/pdf" : "application/vnd.ms-excel";
            // Non-word characters are removed so the name is safe in a filename: "Acme, Inc."
            // becomes "AcmeInc", giving "ChristmasBonusReport_AcmeInc.pdf".
            companyName = Regex.Replace(companyName, @"\W", String.Empty);

            var dataSources = new List<ReportSource>
            {
                new ReportSource
                {
                    DataMember = dataMember, DataSourceId = "dsReport", Name = dataMember, Value = dataSource
                }
            };

            var filename = $"ChristmasBonusReport_{companyName}{extn}";
            var reportObj = new ReportBuilder { ReportDisplayName = "dspayment" };
            var byteStream = reportObj.SetRdlReportToBytes(reportParams, dataSources, reportName, exportType.ToString());

            var stream = new MemoryStream(byteStream);
            return new FileResponse(() => stream, contentType, filename, forced);
        }
    }
}
