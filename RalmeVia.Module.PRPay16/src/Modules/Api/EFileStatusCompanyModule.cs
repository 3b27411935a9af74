/*
 * Serves company-scoped e-file status over HTTP. The root GET parses companyId from the route and
 * returns the projection list from a bus query. The /printpdf GET runs a report saga for that
 * company and turns its result into a PDF. GetReportResponse binds the saga's report list as one
 * data source, passes the language id plus any extra parameters, renders the named RDL file to PDF
 * bytes, and names the download after the EIN.
 */
namespace RalmeVia.Module.PRPay16.Modules.Api
{
    using System.Collections.Generic;

    using CQRS.Queries;
    using CQRS.Sagas;
    using Data.Indexes;

    using Nancy;

    using RalmeVia.Utils.CustomResponses;

    using simplyCQRS;

    /// <summary>
    /// The Efile status company module.
    /// </summary>
    public class EFileStatusCompanyModule : NancyModule
    {
        public EFileStatusCompanyModule()
            : base(RoutesConfig.Instance.ApiEFileStatusCompany)
        {
            Get["/"] = o =>
                {
                    // companyId comes from the dynamic route parameters; converting it with
                    // ToString then long.Parse means a non-numeric value throws instead of falling
                    // back to a default.
                    var query = new EfileStatusQuery
                        {
                            CompanyId = long.Parse(o.companyId.ToString())
                        };

                    return Bus.Query<List<EFileProjection>>(query);
                };

            Get["/printpdf"] = o =>
                {
                    var reportObject = new EFileStatusCompanyReportSaga
                        {
                            CompanyId = long.Parse(o.companyId.ToString())
                        };

                    var result = Bus.Execute<EFileStatusCompanyReportSagaResponse>(reportObject);
                    // The query-string value is cast straight to bool and decides whether the file
                    // response forces a download.
                    bool forceDownload = (bool)Request.Query["forceDownload"];

                    return this.GetReportResponse(result, "EFileStatusReport.rdl", forceDownload);
                };
        }

        /// <summary>
        /// Gets the report response.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="force">
        /// The force.
        /// </param>
        /// <param name="additionalParameters">
        /// The additional parameters.
        /// </param>
        /// <returns>
        /// The <see cref="FileResponse"/>.
        /// </returns>
        private FileResponse GetReportResponse(EFileStatusCompanyReportSagaResponse model, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
        {
            // One source binds the saga's EFileStatusReportList under the data member and name
            // dsEfile, with dsReport as the data source id.
            List<RalmeVia.Module.PRPay16.RdlBuilder.ReportSource> pReportSource = new List<RalmeVia.Module.PRPay16.RdlBuilder.ReportSource>()
                {
                    new RalmeVia.Module.PRPay16.RdlBuilder.ReportSource
                        {
                            DataMember = "dsEfile",
                            DataSourceId = "dsReport",
                            Name = "dsEfile",
                            Value = model.EFileStatusReportList
                        }
                };

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // languageId is added first, so an additional parameter with the key languageId makes
            // Dictionary.Add throw ArgumentException.
            parameters.Add("languageId", model.LanguageId.ToString());

            if (additionalParameters != null)
            {
                foreach (KeyValuePair<string, string> param in additionalParameters)
                {
                    parameters.Add(param.Key, param.Value);
                }
            }

            // For an EIN of 123, the download is named efile_Status_123.pdf.
            string fileNameToBeSend = string.Format("{0}_{1}.pdf", "efile_Status", model.EIN);

            var ReporterBuilder = new RalmeVia.Module.PRPay16.RdlBuilder.ReportBuilder
                {
                    ReportDisplayName = "dsEfile"
                };

            // The whole PDF is rendered into a byte array and held in memory before the response
            // is built.
            var stream = new System.IO.MemoryStream(ReporterBuilder.SetRdlReportToBytes(parameters, pReportSource, fileName, "Pdf"));

            // The delegate returns the same stream instance that was created above.
            return new FileResponse(() => stream, "application/pdf", fileNameToBeSend, force);
        }
    }
}
