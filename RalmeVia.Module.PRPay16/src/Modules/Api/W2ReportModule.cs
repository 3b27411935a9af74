namespace RalmeVia.Module.PRPay16.Modules.Api
{
    using AutoMapper;

    using PdfEngine;

    using simplyCQRS;

    using RalmeVia.Utils.CustomResponses;
    using RalmeVia.Utils.Extensions;

    using RalmeVia.Module.PRPay16.CQRS.Queries;
    using RalmeVia.Module.PRPay16.Data.Entities;
    using RalmeVia.Module.PRPay16.Data.Enums;
    using RalmeVia.Module.PRPay16.Infrastructure.Helpers;
    using RalmeVia.Module.PRPay16.Models;
    using RalmeVia.Module.PRPay16.PdfMappings;
    using RalmeVia.Module.PRPay16.PdfMappings.Entities;
    using RalmeVia.Module.PRPay16.RdlBuilder;

    using Nancy;
    using Nancy.ModelBinding;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Every route below is registered relative to RoutesConfig.Instance.ApiW2Print, and each
    /// handler reads companyId from the dynamic route parameters.
    /// </summary>
    public class W2ReportModule : NancyModule
    {
        /// <summary>
        /// This sentinel does two jobs. The root route puts it at the top of each non-empty
        /// confirmation list. When a later request sends it back, the summary queries are built
        /// with GetAllWithConfirmationNumber set to true, while EFileConfirmationNumber still
        /// carries the sentinel text itself.
        /// </summary>
        private const string ReportEFileConfirmationNumberAll = "All / Todos";

        public W2ReportModule()
            : base(RoutesConfig.Instance.ApiW2Print)
        {
            this.Get["/"] = _ =>
            {
                // The id stays a string here. The other routes convert it with Convert.ToInt64,
                // which throws FormatException on non-numeric text and yields 0 for a null string.
                var companyId = (string)_.companyId;
                var confirmationNumbers = Bus.Query<W2EFileConfirmationNumbersQuery.Result>(new W2EFileConfirmationNumbersQuery { CompanyId = companyId });

                // The sentinel is inserted only when the list already has entries, so an empty
                // list stays empty rather than offering an "All" choice with nothing behind it.
                if (confirmationNumbers.W2ConfirmationNumbers.Count > 0)
                {
                    confirmationNumbers.W2ConfirmationNumbers.Insert(0, ReportEFileConfirmationNumberAll);
                }

                if (confirmationNumbers.W2CConfirmationNumbers.Count > 0)
                {
                    confirmationNumbers.W2CConfirmationNumbers.Insert(0, ReportEFileConfirmationNumberAll);
                }

                // A fresh W2PrintModel is returned as the default form state alongside the two
                // confirmation lists.
                return Response.AsJson(new
                {
                    Model = new W2PrintModel(),
                    W2ConfirmationNumbers = confirmationNumbers.W2ConfirmationNumbers,
                    W2CConfirmationNumbers = confirmationNumbers.W2CConfirmationNumbers
                });
            };

            this.Get["/detail"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                // forceDownload is passed unchanged to the FileResponse, which uses it to decide
                // how the PDF is delivered.
                var forceDownload = (bool)Request.Query["forceDownload"];
                // Binding fills Report, ReportSortOptions and ReportShowOptions from the request,
                // and those values drive the W2 query and the summary switch below.
                var parameters = this.Bind<W2PrintModel>();

                var listReport = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                {
                    CompanyId = company.Id,
                    SortOptions = parameters.ReportSortOptions,
                    ShowOptions = parameters.ReportShowOptions
                });

                var application = Bus.Query<Application>(new ApplicationQuery());

                Dictionary<string, string> parameterLanguage = null;

                // The summary and the full detail both render W2_Detail.rdl; the only difference
                // is the extra SummaryOnly="true" parameter. The initial capacity of 1 is a hint
                // only, and the dictionary grows to hold both entries.
                if (parameters.Report == "W2Summary")
                {
                    parameterLanguage = new Dictionary<string, string>(1);
                    parameterLanguage.Add("SummaryOnly", "true");
                    parameterLanguage.Add("languageId", application.SystemSetup.Preferences.LanguageId.ToString());
                }
                else
                {
                    parameterLanguage = new Dictionary<string, string>(1);
                    parameterLanguage.Add("languageId", application.SystemSetup.Preferences.LanguageId.ToString());
                }

                // Passing a List<W2ReportModel> selects the first GetReportResponse overload.
                return GetReportResponse(Mapper.Map<List<W2>, List<W2ReportModel>>(listReport), company, "W2_Detail.rdl", forceDownload, parameterLanguage);
            };

            this.Get["/list"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];
                var parameters = this.Bind<W2PrintModel>();

                var listReport = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                {
                    CompanyId = company.Id,
                    ShowOptions = parameters.ReportShowOptions,
                    SortOptions = parameters.ReportSortOptions
                });

                var application = Bus.Query<Application>(new ApplicationQuery());

                // The list report takes only the language parameter, added after CompanyName and
                // CompanyEIN inside GetReportResponse.
                var parameterLanguage = new Dictionary<string, string>(){{"languageId", application.SystemSetup.Preferences.LanguageId.ToString() }};

                return GetReportResponse(Mapper.Map<List<W2>, List<W2ReportModel>>(listReport), company, "W2_List.rdl", forceDownload, parameterLanguage);
            };

            this.Get["/499R3"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var application = Bus.Query<Application>(new ApplicationQuery());

                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];

                // This yields a single W2 summary for the company, either for one confirmation
                // number or for all of them when the sentinel was sent.
                var summary = Bus.Query<W2>(new W2SummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
                    EFileConfirmationNumber = confirmationNumber
                });

                // The summary is mapped into a new H499R3Pdf. The company is then mapped onto that
                // same instance, so wherever both mappings set a member, the company's value is
                // the one kept.
                var report = Mapper.Map<W2, H499R3Pdf>(summary);

                Mapper.Map<Company, H499R3Pdf>(company, report);

                // These assignments come after both mappings, so they override anything the
                // mappings put in these members.
                report.AppYear = application.Year;
                // Unlike the W3 route, the 499R3 form receives the confirmation number exactly as
                // requested, including the sentinel text.
                report.EFileConfirmationNumber = confirmationNumber;
                report.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                var templateMap = H499R3PdfMapping.GetMaps(report);
                // The template path is the application folder plus a backslash-joined relative
                // path. The filled form comes back in output.PdfData.
                var output = Generator.Generate(PathHelper.GetApplicationFolder() + "\\Pdf\\499_r3.pdf", templateMap);
                var stream = new MemoryStream(output.PdfData) { Position = 0 };

                // The download name is the prefix plus the cleaned company name with no ".pdf"
                // added, unlike the names built in GetReportResponse.
                return new FileResponse(() => stream,
                    "application/pdf",
                    "499_R3_" + PathHelper.CleanCompanyName(company.Name),
                    forceDownload);
            };

            this.Get["/499R3Amended"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var application = Bus.Query<Application>(new ApplicationQuery());

                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];

                var summary = Bus.Query<W2C>(new W2CSummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
                    EFileConfirmationNumber = confirmationNumber
                });

                // Each of the twelve amount groups on summary.Data is made non-null before
                // mapping. A group that is missing from the summary is printed from a blank
                // W2CAmountInfo. summary and summary.Data themselves are not checked.
                summary.Data.Wages = summary.Data.Wages ?? new W2CAmountInfo();
                summary.Data.Commissions = summary.Data.Commissions ?? new W2CAmountInfo();
                summary.Data.Allowances = summary.Data.Allowances ?? new W2CAmountInfo();
                summary.Data.Tips = summary.Data.Tips ?? new W2CAmountInfo();
                summary.Data.Total = summary.Data.Total ?? new W2CAmountInfo();
                summary.Data.Reimbursement = summary.Data.Reimbursement ?? new W2CAmountInfo();
                summary.Data.Withholding = summary.Data.Withholding ?? new W2CAmountInfo();
                summary.Data.OtherRetirement = summary.Data.OtherRetirement ?? new W2CAmountInfo();
                summary.Data.CODA401K = summary.Data.CODA401K ?? new W2CAmountInfo();
                summary.Data.Law324 = summary.Data.Law324 ?? new W2CAmountInfo();
                summary.Data.Law324A = summary.Data.Law324A ?? new W2CAmountInfo();
                summary.Data.SavingProgram = summary.Data.SavingProgram ?? new W2CAmountInfo();

                var modelToPrint = Mapper.Map<W2C, H499R3Pdf>(summary);

                Mapper.Map<Company, H499R3Pdf>(company, modelToPrint);

                modelToPrint.AppYear = application.Year;
                modelToPrint.EFileConfirmationNumber = confirmationNumber;
                modelToPrint.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;
                // The amended form reuses the 499_r3.pdf template; this flag and the "499_R3A_"
                // file prefix are what set it apart from the regular 499R3.
                modelToPrint.Amended = true;

                var templateMap = H499R3PdfMapping.GetMaps(modelToPrint);
                var output = Generator.Generate(PathHelper.GetApplicationFolder() + "\\Pdf\\499_r3.pdf", templateMap);
                var stream = new MemoryStream(output.PdfData) { Position = 0 };

                return new FileResponse(() => stream,
                    "application/pdf",
                    "499_R3A_" + PathHelper.CleanCompanyName(company.Name),
                    forceDownload);
            };

            this.Get["/w3"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];

                var summary = Bus.Query<W2>(new W2SummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
                    EFileConfirmationNumber = confirmationNumber
                });

                var report = Mapper.Map<W2, W3Pdf>(summary);

                Mapper.Map<Company, W3Pdf>(company, report);

                // With the sentinel, the W3 prints an empty confirmation number; any other value
                // is printed as given.
                report.EFileConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll ? string.Empty : confirmationNumber;
                report.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                var templateMap = W3PdfMapping.GetMaps(report);
                var output = Generator.Generate(PathHelper.GetApplicationFolder() + "\\Pdf\\w3.pdf", templateMap);
                var stream = new MemoryStream(output.PdfData) { Position = 0 };

                return new FileResponse(() => stream,
                    "application/pdf",
                    "W3_" + PathHelper.CleanCompanyName(company.Name),
                    forceDownload);
            };

            this.Get["/w3c"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];
                var confirmationNumber = (string)Request.Query["confirmationNumber"];
                var application = Bus.Query<Application>(new ApplicationQuery());

                var summary = Bus.Query<W2C>(new W2CSummaryByEFileConfirmationNumberQuery
                {
                    CompanyId = company.Id,
                    GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
                    EFileConfirmationNumber = confirmationNumber
                });

                var report = Mapper.Map<W2C, W3CPdf>(summary);

                Mapper.Map<Company, W3CPdf>(company, report);

                report.EFileConfirmationNumber = confirmationNumber;
                // The W3C takes its Year from the Application settings, whereas the 499R3 routes
                // set AppYear.
                report.Year = application.Year;
                report.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

                var templateMap = W3CPdfMapping.GetMaps(report);
                var output = Generator.Generate(PathHelper.GetApplicationFolder() + "\\Pdf\\w3c.pdf", templateMap);
                var stream = new MemoryStream(output.PdfData) { Position = 0 };

                return new FileResponse(() => stream,
                    "application/pdf",
                    "W3C_" + PathHelper.CleanCompanyName(company.Name),
                    forceDownload);
            };

            this.Get["/listc"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];

                // The W2C list is queried by company only, with no sort or show options, unlike
                // the W2 list routes.
                var listReport = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                    {
                        CompanyId = company.Id
                    });

                var application = Bus.Query<Application>(new ApplicationQuery());

                var parameterLanguage = new Dictionary<string, string>() { { "languageId", application.SystemSetup.Preferences.LanguageId.ToString() } };

                return GetReportResponse(Mapper.Map<List<W2C>, List<W2ReportModel>>(listReport), company, "W2_CList.rdl", forceDownload, parameterLanguage);
            };

            this.Get["/w2w2c"] = _ =>
            {
                var companyQuery = new CompanyQuery { CompanyId = Convert.ToInt64((string)_.companyId) };
                var company = Bus.Query<Company>(companyQuery);
                var forceDownload = (bool)Request.Query["forceDownload"];

                // Sorting by SSN fixes the order of the merged output below. The ?? fallback turns
                // a null query result into an empty list so the mapping and loop still run.
                var listReportW2 = Bus.Query<List<W2>>(new W2AllForCompanyQuery
                {
                    CompanyId = company.Id,
                    SortOptions = W2SortOptions.SSN,
                    ShowOptions = W2ShowOptions.All
                }) ?? new List<W2>();

                var listReportW2DtoModel = Mapper.Map<List<W2>, List<W2W2CReportModel>>(listReportW2);

                var listReportW2C = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
                {
                    CompanyId = company.Id
                }) ?? new List<W2C>();

                var listReportW2CDtoModel = Mapper.Map<List<W2C>, List<W2W2CReportModel>>(listReportW2C);

                var data = new List<W2W2CReportModel>();

                // The rows are merged in W2 order. For each W2, every W2C with the same
                // EmployeeSocialSecurity is added, and then the W2 itself is added only if
                // AmendedBy is set. For example, a W2 for one SSN with AmendedBy set and two
                // matching W2Cs gives W2C, W2C, W2. A W2C whose SSN matches no W2 is left out, and
                // two W2s sharing an SSN add the same W2Cs twice.
                listReportW2DtoModel
                    .ForEach(w2 =>
                        {
                            var w2cData = listReportW2CDtoModel.Where(c => w2.EmployeeSocialSecurity == c.EmployeeSocialSecurity);

                            data.AddRange(w2cData);

                            if (w2.AmendedBy != null)
                            {
                                data.Add(w2);
                            }
                        });

                // An empty merge returns an HTML message instead of rendering a PDF; the
                // Application query further down is skipped on this path.
                if (data.Count == 0)
                {
                    return ShowNoData();
                }

                var application = Bus.Query<Application>(new ApplicationQuery());

                var parameterLanguage = new Dictionary<string, string>() { { "languageId", application.SystemSetup.Preferences.LanguageId.ToString() } };

                // Passing a List<W2W2CReportModel> selects the second GetReportResponse overload.
                return GetReportResponse(data, company, "W2W2C_Detail.rdl", forceDownload, parameterLanguage);
            };
        }

        /// <summary>
        /// Renders an RDL report to a PDF FileResponse. The model is bound as the single
        /// "w2DataSet" data set on "w2DataSource", and these names must match those the RDL file
        /// expects. CompanyName and the ToEIN-formatted CompanyEIN are always sent, followed by any
        /// additional parameters. Because Dictionary.Add is used, an additional key that repeats an
        /// existing one throws ArgumentException.
        /// </summary>
        private FileResponse GetReportResponse(List<W2ReportModel> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
        {
            var dataSet = new List<ReportSource>()
                {
                    new ReportSource 
                    {
                        DataMember = "w2DataSet", 
                        DataSourceId = "w2DataSource", 
                        Name = "w2DataSet",
                        Value = model
                    }
                };

            var reportParameters = new Dictionary<string, string>();
            reportParameters.Add("CompanyName", company.Name);
            reportParameters.Add("CompanyEIN", company.EIN.ToEIN());

            if (additionalParameters != null)
            {
                foreach (var parameter in additionalParameters)
                {
                    reportParameters.Add(parameter.Key, parameter.Value);
                }
            }

            // The raw EIN is used here, not the ToEIN form. For example, "W2_List.rdl" yields
            // "W2_List.rdl_{EIN}.pdf", with the .rdl extension kept inside the name.
            var fileResultName = string.Format("{0}_{1}.pdf", fileName, company.EIN);

            var report = new ReportBuilder
            {
                ReportDisplayName = "w2DataSet"
            };

            // fileName names the RDL report to render, and "Pdf" selects the output format. The
            // returned bytes are wrapped in a stream that the FileResponse delegate hands back.
            var stream = new MemoryStream(report.SetRdlReportToBytes(reportParameters, dataSet, fileName, "Pdf"));

            return new FileResponse(() => stream, "application/pdf", fileResultName, force);
        }

        /// <summary>
        /// Same steps as the overload above, typed for the merged W2/W2C rows, so a change to one
        /// body should be made to both.
        /// </summary>
        private FileResponse GetReportResponse(List<W2W2CReportModel> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
        {
            var dataSet = new List<ReportSource>()
                {
                    new ReportSource 
                    {
                        DataMember = "w2DataSet", 
                        DataSourceId = "w2DataSource", 
                        Name = "w2DataSet",
                        Value = model
                    }
                };

            var reportParameters = new Dictionary<string, string>();
            reportParameters.Add("CompanyName", company.Name);
            reportParameters.Add("CompanyEIN", company.EIN.ToEIN());

            if (additionalParameters != null)
            {
                foreach (var parameter in additionalParameters)
                {
                    reportParameters.Add(parameter.Key, parameter.Value);
                }
            }

            var fileResultName = string.Format("{0}_{1}.pdf", fileName, company.EIN);

            var report = new ReportBuilder
            {
                ReportDisplayName = "w2DataSet"
            };

            var stream = new MemoryStream(report.SetRdlReportToBytes(reportParameters, dataSet, fileName, "Pdf"));

            return new FileResponse(() => stream, "application/pdf", fileResultName, force);
        }

        private Response ShowNoData()
        {
            // A LanguageId of 1 selects the English message, and any other value selects Spanish,
            // whose accented letter is written as an HTML entity for display in the page.
            var message = Bus.Query<Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId == 1 ? "No data was found with the selection criteria." : "No se encontraron datos con los criterios de selecci&oacute;n";
            
            // The string converts implicitly to a Nancy Response, so the message is served as an
            // HTML fragment in place of a PDF.
            return "<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>" + message + "</span></center>";
        }
    }
}
