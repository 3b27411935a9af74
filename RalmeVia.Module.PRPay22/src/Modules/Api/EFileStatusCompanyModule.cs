/*
 * Serves two GET routes under the base path from RoutesConfig, both keyed by the companyId query
 * value. The root route sends a query on the bus and returns the e-file projections it gets back.
 * The /printpdf route runs a report saga and passes its response to GetReportResponse. That method
 * binds the saga's report list to one data source, renders the given RDL file to PDF bytes and
 * wraps them in a download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Nancy;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class EFileStatusCompanyModule : NancyModule
    {
        public EFileStatusCompanyModule()
            : base(RoutesConfig.Instance.ApiEFileStatusCompany)
        {
            Get["/"] = _ =>
            {
                var query = new EfileStatusQuery
                {
                    CompanyId = (string)Request.Query["companyId"]
                };
                return Bus.Query<List<EFileProjection>>(query);
            };


            Get["/printpdf"] = _ =>
                {
                    var model = new EFileStatusCompanyReportSaga
                    {
                        CompanyId = (string)Request.Query["companyId"]
                    };
                    var response = Bus.Execute<EFileStatusCompanyReportSagaResponse>(model);
                    
                    // The forceDownload query value is cast to bool and passed on as the
                    // FileResponse force flag.
                    return GetReportResponse(response, "EFileStatusReport.rdl", (bool)Request.Query["forceDownload"]);
                };
            
        }


        FileResponse GetReportResponse(EFileStatusCompanyReportSagaResponse model, string fileName, bool force,
                                       IDictionary<string, string> additionalParameters = null)
        {
            var reportSources = new List<ReportSource>
                {
                    new ReportSource
                        {
                            DataMember = "dsEfile",
                            DataSourceId = "dsReport",
                            Name = "dsEfile",
                            Value = model.EFileStatusReportList
                        }
                };

            // languageId is always present, and extra parameters are added after it, so
            // Dictionary.Add throws if an extra key repeats languageId or another extra key.
            var p = new Dictionary<string, string> { { "languageId", model.LanguageId.ToString() } };
            if (additionalParameters != null)
            {
                foreach (var parameter in additionalParameters)
                {
                    p.Add(parameter.Key, parameter.Value);
                }
            }
            // For example, an EIN of 123456789 gives the file name efile_Status_123456789.pdf.
            var fileDownloadName = String.Format("{0}_{1}.pdf", "efile_Status", model.EIN);
            var builder = new ReportBuilder { ReportDisplayName = "dsEfile" };
            var bytes = builder.SetRdlReportToBytes(p, reportSources, fileName, "Pdf");
            var stream = new MemoryStream(bytes);
            // The lambda returns the one MemoryStream built above rather than creating a new
            // stream on each call.
            return new FileResponse(() => stream, "application/pdf", fileDownloadName, force);
        }
    }
}
