using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Data;
using RalmeVia.Licensing;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class W2ReportModule : NancyModule
    {
        /// <summary>
        /// Sentinel offered as the first confirmation-number choice and compared by exact string
        /// equality in the 499R3, 499R3Amended, w3 and w3c routes to set
        /// GetAllWithConfirmationNumber. Changing the text here changes both sides at once, but any
        /// client that stores the literal would stop matching.
        /// </summary>
        private const string ReportEFileConfirmationNumberAll = "All / Todos";

        /// <summary>
        /// Every Get route below is registered relative to the base path taken from
        /// RoutesConfig.Instance.ApiW2Print.
        /// </summary>
        public W2ReportModule() : base(RoutesConfig.Instance.ApiW2Print)
        {
            //get empty w2 model for search
            Get["/"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];
                var w2ConfNumbers =
                    Bus.Query<W2EFileConfirmationNumbersQuery.Result>(new W2EFileConfirmationNumbersQuery {CompanyId = companyId});

                if (w2ConfNumbers.W2ConfirmationNumbers.Count > 0)
                {
                    w2ConfNumbers.W2ConfirmationNumbers.Insert(0, ReportEFileConfirmationNumberAll);
                }
                if (w2ConfNumbers.W2CConfirmationNumbers.Count > 0)
                {
                    w2ConfNumbers.W2CConfirmationNumbers.Insert(0, ReportEFileConfirmationNumberAll);
                }
                // Values is a freshly constructed W2PrintModel, so the search form starts from
                // that type's defaults.
                return Response.AsJson(new
                {
                    Values = new W2PrintModel(),
                    ConfirmationNumbers = w2ConfNumbers.W2ConfirmationNumbers,
                    CConfirmationNumbers = w2ConfNumbers.W2CConfirmationNumbers
                });
            };

            Get["/detail"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];

                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                // Binding fills the report choice and the sort and show options from the request;
                // these drive both the W2 query and the summary flag below.
                var rptModel = this.Bind<W2PrintModel>();

                var w2DataList = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                {
                    CompanyId = company.Id,
                    SortOptions = rptModel.ReportSortOptions,
                    ShowOptions = rptModel.ReportShowOptions
                });

                var application = Bus.Query<Application>(new ApplicationQuery());

                Dictionary<string, string> addParams = null;

                // Both branches send languageId, and only the "W2Summary" choice also sends
                // SummaryOnly=true; the constructor argument is just an initial capacity, so
                // adding a second entry still works.
                if (rptModel.Report == "W2Summary")
                {                    
                    addParams = new Dictionary<string, string>(1);
                    addParams.Add("SummaryOnly", "true");
                    addParams.Add("languageId", application.SystemSetup.Preferences.LanguageId.ToString());
                }
                else
                {                    
                    addParams = new Dictionary<string, string>(1);                    
                    addParams.Add("languageId", application.SystemSetup.Preferences.LanguageId.ToString());
                }                

                // Detail and summary both render W2_Detail.rdl; the only difference is the
                // SummaryOnly parameter.
                return GetReportResponse(
                    Mapper.Map<List<W2>, List<W2ReportModel>>(w2DataList),
                    company,
                    "W2_Detail.rdl",
                    forceDownload,
                    addParams);
            };

            Get["/list"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];

                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });                

                var rptModel = this.Bind<W2PrintModel>();

                var w2DataList = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                {
                    CompanyId = company.Id,
                    ShowOptions = rptModel.ReportShowOptions,
                    SortOptions = rptModel.ReportSortOptions
                });

                var application = Bus.Query<Application>(new ApplicationQuery());

                // The list report gets only languageId on top of the company name and EIN added by
                // GetReportResponse.
                var addParams = new Dictionary<string, string>() { { "languageId", application.SystemSetup.Preferences.LanguageId.ToString() } };

                return GetReportResponse(Mapper.Map<List<W2>, List<W2ReportModel>>(w2DataList), company, "W2_List.rdl",
                    forceDownload, addParams);
            };

            Get["/499R3"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});
                var application = Bus.Query<Application>(new ApplicationQuery());
                // When the sentinel is chosen, GetAllWithConfirmationNumber is true and the
                // sentinel text is still passed as EFileConfirmationNumber.
                var w2 = Bus.Query<W2>(new W2SummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
                    EFileConfirmationNumber = confirmationNumber
                });

                // Order matters: the first Map creates the PDF model from the W2 summary, the
                // second overlays company fields onto that same instance, and the assignments
                // after it override whatever either mapping set.
                var data = Mapper.Map<W2, H499R3Pdf>(w2);
                Mapper.Map(company, data);
                data.AppYear = application.Year;
                // The raw selection is kept here, so choosing "All" prints the sentinel text,
                // unlike the w3 route, which blanks it.
                data.EFileConfirmationNumber = confirmationNumber;
                data.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                // The template path is the application folder joined with a backslash-separated
                // relative path.
                var output = PdfEngine.Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\499_r3.pdf",
                    H499R3PdfMapping.GetMaps(data),
                    true);

                // Position is set to 0 so the response is read from the start; the lambda hands
                // back this same stream instance.
                var stream = new MemoryStream(output.PdfData) {Position = 0};
                // The download name is "499_R3_" plus the cleaned company name, with no ".pdf"
                // suffix appended here.
                return new FileResponse(() => stream, "application/pdf", "499_R3_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
            };

            Get["/499R3Amended"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});
                var application = Bus.Query<Application>(new ApplicationQuery());
                var w2c = Bus.Query<W2C>(new W2CSummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
                    EFileConfirmationNumber = confirmationNumber
                });

                //making sure there're no null members
                w2c.Data.Wages = w2c.Data.Wages ?? new W2CAmountInfo();
                w2c.Data.Commissions = w2c.Data.Commissions ?? new W2CAmountInfo();
                w2c.Data.Allowances = w2c.Data.Allowances ?? new W2CAmountInfo();
                w2c.Data.Tips = w2c.Data.Tips ?? new W2CAmountInfo();
                w2c.Data.Total = w2c.Data.Total ?? new W2CAmountInfo();
                w2c.Data.Reimbursement = w2c.Data.Reimbursement ?? new W2CAmountInfo();
                w2c.Data.Withholding = w2c.Data.Withholding ?? new W2CAmountInfo();
                w2c.Data.OtherRetirement = w2c.Data.OtherRetirement ?? new W2CAmountInfo();
                w2c.Data.CODA401K = w2c.Data.CODA401K ?? new W2CAmountInfo();
                w2c.Data.Law324 = w2c.Data.Law324 ?? new W2CAmountInfo();
                w2c.Data.Law324A = w2c.Data.Law324A ?? new W2CAmountInfo();
                w2c.Data.SavingProgram = w2c.Data.SavingProgram ?? new W2CAmountInfo();

                // The empty W2CAmountInfo defaults assigned above are in place before the
                // correction summary is mapped into the 499R-3 model.
                var data = Mapper.Map<W2C, H499R3Pdf>(w2c);
                Mapper.Map(company, data);
                data.AppYear = application.Year;
                data.EFileConfirmationNumber = confirmationNumber;
                data.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;
                // The amended form uses the same 499_r3.pdf template as the original and differs
                // by this flag, the W2C source data and the "499_R3A_" file prefix.
                data.Amended = true;
                var output = PdfEngine.Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\499_r3.pdf",
                    H499R3PdfMapping.GetMaps(data),
                    true);

                var stream = new MemoryStream(output.PdfData) { Position = 0 };
                return new FileResponse(() => stream, "application/pdf", "499_R3A_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
            };

            Get["/w3"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                var w2 = Bus.Query<W2>(new W2SummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    EFileConfirmationNumber = confirmationNumber,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll
                });

                var data = Mapper.Map<W2, W3Pdf>(w2);
                Mapper.Map(company, data);
                data.EFileConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll
                    ? string.Empty
                    : confirmationNumber;
                data.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                var output = PdfEngine.Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\w3.pdf",
                    W3PdfMapping.GetMaps(data),
                    true);

                var stream = new MemoryStream(output.PdfData) { Position = 0 };
                // Only this route adds ".pdf" to the download name itself.
                return new FileResponse(() => stream, "application/pdf", "W3_" + PathHelper.CleanCompanyName(company.Name) + ".pdf", forceDownload);
            };

            Get["/w3c"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                var application = Bus.Query<Application>(new ApplicationQuery());
                var w2C = Bus.Query<W2C>(new W2CSummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    EFileConfirmationNumber = confirmationNumber,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll
                });

                // The W-3C takes its Year from the application and, unlike the 499R-3 routes, uses
                // no amended flag; the confirmation number is kept as selected, including the
                // sentinel.
                var data = Mapper.Map<W2C, W3CPdf>(w2C);

                Mapper.Map(company, data);
                data.EFileConfirmationNumber = confirmationNumber;
                data.Year = application.Year;
                data.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;
                
                var output = PdfEngine.Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\w3c.pdf",
                    W3CPdfMapping.GetMaps(data),
                    true);

                var stream = new MemoryStream(output.PdfData) { Position = 0 };
                return new FileResponse(() => stream, "application/pdf", "W3C_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
            };

            Get["/listc"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var forceDownload = (bool)Request.Query["forceDownload"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                // The correction list query passes no sort or show options, so row order is
                // whatever W2CAllForCompanyQuery returns by default.
                var w2CDataList = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                {
                    CompanyId = company.Id
                });

                var application = Bus.Query<Application>(new ApplicationQuery());
                var addParams = new Dictionary<string, string>() { { "languageId", application.SystemSetup.Preferences.LanguageId.ToString() } };

                // W2C rows are mapped to W2ReportModel, so this call resolves to the first
                // GetReportResponse overload.
                return GetReportResponse(Mapper.Map<List<W2C>, List<W2ReportModel>>(w2CDataList), company,
                    "W2_CList.rdl", forceDownload, addParams);
            };

            Get["/w2w2c"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];
                var forceDownload = (bool) Request.Query["forceDownload"];
                var company = Bus.Query<Company>(new CompanyQuery {CompanyId = companyId});

                // All W2s are fetched sorted by SSN, and a null query result is replaced by an
                // empty list so the mapping always receives a list; the W2C query below is guarded
                // the same way.
                var w2ReportModels = Mapper.Map<List<W2>, List<W2W2CReportModel>>(Bus.Query<List<W2>>(
                    new W2AllForCompanyQuery
                    {
                        CompanyId = company.Id,
                        SortOptions = W2SortOptions.SSN,
                        ShowOptions = W2ShowOptions.All
                    }) ?? new List<W2>());

                var w2CDataList = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                {
                    CompanyId = company.Id
                }) ?? new List<W2C>();

                var w2CReport = Mapper.Map<List<W2C>, List<W2W2CReportModel>>(w2CDataList);

                var data = new List<W2W2CReportModel>();

                // For each W2, in SSN order, every correction with the same SSN is appended,
                // followed by the W2 itself only when AmendedBy is set. Example: a W2 for SSN X
                // with AmendedBy set and two corrections for X yields C1, C2, W2. Corrections
                // whose SSN matches no W2 are never added, and two W2s sharing an SSN add the same
                // corrections twice.
                w2ReportModels.ForEach(w2 =>
                {
                    var d =
                        from c in w2CReport
                        where w2.EmployeeSocialSecurity == c.EmployeeSocialSecurity
                        select c;
                    data.AddRange(d);
                    if (w2.AmendedBy != null)
                    {
                        data.Add(w2);
                    }
                });

                // When no rows result, the route returns an HTML message instead of a PDF.
                if (data.Count == 0)
                {
                    return ShowNoData();
                }

                var application = Bus.Query<Application>(new ApplicationQuery());
                var addParams = new Dictionary<string, string>() { { "languageId", application.SystemSetup.Preferences.LanguageId.ToString() } };

                // The data is a List<W2W2CReportModel>, so the second overload renders it.
                return GetReportResponse(data, company, "W2W2C_Detail.rdl", forceDownload, addParams);
            };
        }

        /// <summary>
        /// Builds a single data source named "w2DataSet" and the base parameters CompanyName and
        /// CompanyEIN (formatted with ToEIN), then merges the extra parameters. Dictionary.Add
        /// throws on a duplicate key, so callers must not pass CompanyName or CompanyEIN again. The
        /// download name uses the RDL file name and the unformatted EIN, for example "W2_List.rdl"
        /// and 123456789 give "W2_List.rdl_123456789.pdf".
        /// </summary>
        private FileResponse GetReportResponse(List<W2ReportModel> model, Company company, string fileName, bool force, IDictionary<string,string> additionalParameters = null)
        {
            var reportSource = new List<ReportSource>
            {
                new ReportSource
                {
                    DataMember = "w2DataSet",
                    DataSourceId = "w2DataSource",
                    Name = "w2DataSet",
                    Value = model
                }
            };

            var reportParameters = new Dictionary<string, string>
            {
                {"CompanyName", company.Name},
                {"CompanyEIN", company.EIN.ToEIN()}
            };

            if (additionalParameters != null)
            {
                foreach (KeyValuePair<string, string> keyValuePair in additionalParameters)
                {
                    reportParameters.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            var displayName = string.Format("{0}_{1}.pdf", fileName, company.EIN);
            var rptBuilder = new ReportBuilder {ReportDisplayName = "w2DataSet"};
            // A MemoryStream built over a byte array starts at position 0, so no reset is needed
            // before returning it.
            var stream = new MemoryStream(rptBuilder.SetRdlReportToBytes(reportParameters, reportSource, fileName, "Pdf"));
            return new FileResponse(() => stream, "application/pdf", displayName, force);
        }
        /// <summary>
        /// Same steps as the overload above, only for W2W2CReportModel rows; keep the data source
        /// names, parameters and file naming of the two overloads in step, because the RDL files
        /// rely on them.
        /// </summary>
        private FileResponse GetReportResponse(List<W2W2CReportModel> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
        {
            var reportSource = new List<ReportSource>
            {
                new ReportSource
                {
                    DataMember = "w2DataSet",
                    DataSourceId = "w2DataSource",
                    Name = "w2DataSet",
                    Value = model
                }
            };

            var reportParameters = new Dictionary<string, string>
            {
                {"CompanyName", company.Name},
                {"CompanyEIN", company.EIN.ToEIN()}
            };

            if (additionalParameters != null)
            {
                foreach (KeyValuePair<string, string> keyValuePair in additionalParameters)
                {
                    reportParameters.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            var displayName = string.Format("{0}_{1}.pdf", fileName, company.EIN);
            var rptBuilder = new ReportBuilder { ReportDisplayName = "w2DataSet" };
            var stream = new MemoryStream(rptBuilder.SetRdlReportToBytes(reportParameters, reportSource, fileName, "Pdf"));
            return new FileResponse(() => stream, "application/pdf", displayName, force);
        }

        private Response ShowNoData()
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            // English is chosen only when the preferred language equals LanguageType.English, and
            // any other value shows the Spanish text, whose accented character is written as an
            // HTML entity.
            var message = application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English
                ? "No data was found with the selection criteria."
                : "No se encontraron datos con los criterios de selecci&oacute;n";

            // Nancy converts the returned string implicitly into an HTML response, which is why
            // this method can return a string where a Response is expected.
            return
                $"<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>{message}</span></center>";
        }
    }
}
