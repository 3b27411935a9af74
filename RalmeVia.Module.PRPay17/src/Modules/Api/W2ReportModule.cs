/*
 * Serves the W-2 printing API. One route returns the e-file confirmation numbers for a company's
 * W-2 and W-2C filings, and the other routes build PDF downloads. Every download route first loads
 * the company from its companyId query value, because the later queries use company.Id and the
 * output names use the company's name or EIN. The list-style routes map W2 or W2C entities to
 * report models and render an RDL template through GetReportResponse. The 499R3, W3 and W3C routes
 * map one summary entity plus the company onto a form model and fill a PDF template with
 * Generator.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using NLog;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Infrastructure.Configuration;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.PdfMappings;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.RestService;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
	public class W2ReportModule : NancyModule
	{
		/// <summary>
		/// This label is put at the head of each non-empty confirmation list. When a summary route
		/// receives it back as confirmationNumber, it asks for every W-2 or W-2C record instead of
		/// one confirmation number.
		/// </summary>
		private const string ReportEFileConfirmationNumberAll = "All / Todos";

		public W2ReportModule()
			: base(RoutesConfig.Instance.ApiW2Print)
		{
			Get["/"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];

				var data = Bus.Query<W2EFileConfirmationNumbersQuery.Result>(new W2EFileConfirmationNumbersQuery
				{
					CompanyId = companyId
				});

				// The label is inserted only into a list that has entries. A company with no
				// e-filed W-2s therefore gets an empty list rather than a lone "all" choice.
				if (data.W2ConfirmationNumbers.Count > 0)
				{
					data.W2ConfirmationNumbers.Insert(0, ReportEFileConfirmationNumberAll);
				}

				if (data.W2CConfirmationNumbers.Count > 0)
				{
					data.W2CConfirmationNumbers.Insert(0, ReportEFileConfirmationNumberAll);
				}

				return Response.AsJson(new
				{
					Model = new W2PrintModel(),
					W2ConfirmationNumbers = data.W2ConfirmationNumbers,
					W2CConfirmationNumbers = data.W2CConfirmationNumbers
				});
			};

			Get["/detail"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];
				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});

				// Sort and show options come from the bound request model here. The /w2w2c route
				// fixes them instead.
				var model = this.Bind<W2PrintModel>();

				var results = Bus.Query<List<W2>>(new W2AllForCompanyQuery
				{
					CompanyId = company.Id,
					SortOptions = model.ReportSortOptions,
					ShowOptions = model.ReportShowOptions
				});

				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				Dictionary<string, string> additionalFilters = null;

				// W2Summary reuses the same W2_Detail.rdl template and only adds SummaryOnly=true.
				// Any other Report value passes just the language id.
				if (model.Report == "W2Summary")
				{
					additionalFilters = new Dictionary<string, string>(1);
					additionalFilters.Add("SummaryOnly", "true");
					additionalFilters.Add("languageId", appSetup.SystemSetup.Preferences.LanguageId.ToString());
				}
				else
				{
					additionalFilters = new Dictionary<string, string>(1);
					additionalFilters.Add("languageId", appSetup.SystemSetup.Preferences.LanguageId.ToString());
				}

				// Find Result
				var w2Report = Mapper.Map<List<W2>, List<W2ReportModel>>(results);

				return GetReportResponse(w2Report, company, "W2_Detail.rdl", forceDownload, additionalFilters);
			};

			Get["/list"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];
				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});

				// Get Passed Model
				var model = this.Bind<W2PrintModel>();

				// Find Result
				var results = Bus.Query<List<W2>>(new W2AllForCompanyQuery
				{
					CompanyId = company.Id,
					ShowOptions = model.ReportShowOptions,
					SortOptions = model.ReportSortOptions
				});

				var w2Report = Mapper.Map<List<W2>, List<W2ReportModel>>(results);

				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				var additionalFilters = new Dictionary<string, string>
				{
					{"languageId", appSetup.SystemSetup.Preferences.LanguageId.ToString()}
				};

				return GetReportResponse(w2Report, company, "W2_List.rdl", forceDownload, additionalFilters);
			};

			Get["/499R3"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];
				var confirmationNumber = (string) Request.Query["confirmationNumber"];

				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});
				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				// Passing the label sets GetAllWithConfirmationNumber, while
				// EFileConfirmationNumber still carries the raw value. That raw value is also what
				// gets printed on the form below.
				var w2 = Bus.Query<W2>(new W2SummaryByEFileConfirmationNumberQuery
				{
					CompanyId = company.Id,
					GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
					EFileConfirmationNumber = confirmationNumber,
				});

				// The W2 is mapped first and the company is mapped onto the same object second, so
				// company values replace any member that both maps set. The explicit assignments
				// after that override both.
				var report499R3 = Mapper.Map<W2, H499R3Pdf>(w2);
				Mapper.Map(company, report499R3);

				report499R3.AppYear = appSetup.Year;
				report499R3.EFileConfirmationNumber = confirmationNumber;
				report499R3.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

				// Fills the 499_r3.pdf template from the Pdf folder under the application folder.
				// The resulting bytes are wrapped in a stream set to position 0, so the response
				// reads from the start.
				var pdf = Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\499_r3.pdf", H499R3PdfMapping.GetMaps(report499R3), true, false);

				var output = new MemoryStream(pdf.PdfData) {Position = 0};
				// The download name is "499_R3_" followed by the cleaned company name. The amended
				// route uses "499_R3A_" so the two files stay apart.
				return new FileResponse(() => output, "application/pdf", "499_R3_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
			};

			Get["/499R3Amended"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];
				var confirmationNumber = (string) Request.Query["confirmationNumber"];

				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});
				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				var w2C = Bus.Query<W2C>(new W2CSummaryByEFileConfirmationNumberQuery
				{
					CompanyId = company.Id,
					GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
					EFileConfirmationNumber = confirmationNumber,
				});

				// Each missing amount section is replaced with a new empty W2CAmountInfo. This way
				// the mapping below finds an object in every section, even when the summary left
				// one null.
				w2C.Data.Wages = w2C.Data.Wages ?? new W2CAmountInfo();
				w2C.Data.Commissions = w2C.Data.Commissions ?? new W2CAmountInfo();
				w2C.Data.Allowances = w2C.Data.Allowances ?? new W2CAmountInfo();
				w2C.Data.Tips = w2C.Data.Tips ?? new W2CAmountInfo();
				w2C.Data.Total = w2C.Data.Total ?? new W2CAmountInfo();
				w2C.Data.Reimbursement = w2C.Data.Reimbursement ?? new W2CAmountInfo();
				w2C.Data.Withholding = w2C.Data.Withholding ?? new W2CAmountInfo();
				w2C.Data.OtherRetirement = w2C.Data.OtherRetirement ?? new W2CAmountInfo();
				w2C.Data.CODA401K = w2C.Data.CODA401K ?? new W2CAmountInfo();
				w2C.Data.Law324 = w2C.Data.Law324 ?? new W2CAmountInfo();
				w2C.Data.Law324A = w2C.Data.Law324A ?? new W2CAmountInfo();
				w2C.Data.SavingProgram = w2C.Data.SavingProgram ?? new W2CAmountInfo();

				var report499R3 = Mapper.Map<W2C, H499R3Pdf>(w2C);
				Mapper.Map(company, report499R3);

				report499R3.AppYear = appSetup.Year;
				report499R3.EFileConfirmationNumber = confirmationNumber;
				report499R3.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;
				// This is the only difference in the form model from the original 499R3 route. The
				// template and mapping stay the same.
				report499R3.Amended = true;

				var pdf = Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\499_r3.pdf", H499R3PdfMapping.GetMaps(report499R3), true, false);

				var output = new MemoryStream(pdf.PdfData) {Position = 0};
				return new FileResponse(() => output, "application/pdf", "499_R3A_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
			};

			Get["/w3"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];
				var confirmationNumber = (string) Request.Query["confirmationNumber"];

				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});

				var w2 = Bus.Query<W2>(new W2SummaryByEFileConfirmationNumberQuery
				{
					CompanyId = company.Id,
					GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
					EFileConfirmationNumber = confirmationNumber,
				});

				var w3 = Mapper.Map<W2, W3Pdf>(w2);
				Mapper.Map(company, w3);

				w3.EFileConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll ? string.Empty : confirmationNumber;
				w3.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

				var pdf = Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\w3.pdf", W3PdfMapping.GetMaps(w3), true, false);

				var output = new MemoryStream(pdf.PdfData) {Position = 0};
				return new FileResponse(() => output, "application/pdf", "W3_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
			};

			Get["/w3c"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];
				var confirmationNumber = (string) Request.Query["confirmationNumber"];

				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});

				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				var w2c = Bus.Query<W2C>(new W2CSummaryByEFileConfirmationNumberQuery
				{
					CompanyId = company.Id,
					GetAllWithConfirmationNumber = confirmationNumber == ReportEFileConfirmationNumberAll,
					EFileConfirmationNumber = confirmationNumber,
				});

				var w3C = Mapper.Map<W2C, W3CPdf>(w2c);
				Mapper.Map(company, w3C);

				w3C.EFileConfirmationNumber = confirmationNumber;
				// The W3C takes its year from the application setup. The W3 route sets no year
				// here.
				w3C.Year = appSetup.Year;
				w3C.PrintSystemDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;

				var pdf = Generator.Generate(PathHelper.GetApplicationFolder() + @"\Pdf\w3c.pdf", W3CPdfMapping.GetMaps(w3C), true, false);

				var output = new MemoryStream(pdf.PdfData) {Position = 0};
				return new FileResponse(() => output, "application/pdf", "W3C_" + PathHelper.CleanCompanyName(company.Name), forceDownload);
			};

			Get["/listc"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];

				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});

				// No sort or show options are passed for W-2Cs, so the query decides the order.
				var results = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
				{
					CompanyId = company.Id,
				});

				var w2CReport = Mapper.Map<List<W2C>, List<W2ReportModel>>(results);

				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				var additionalFilters = new Dictionary<string, string>
				{
					{"languageId", appSetup.SystemSetup.Preferences.LanguageId.ToString()}
				};

				return GetReportResponse(w2CReport, company, "W2_CList.rdl", forceDownload, additionalFilters);
			};

			Get["/w2w2c"] = _ =>
			{
				var companyId = (string) Request.Query["companyId"];
				var forceDownload = (bool) Request.Query["forceDownload"];

				var company = Bus.Query<Company>(new CompanyQuery
				{
					CompanyId = companyId
				});

				// W-2s are read in SSN order with every show option. A null result becomes an
				// empty list, so the merge loop always has a list to walk.
				var w2PreCount = Bus.Query<List<W2>>(new W2AllForCompanyQuery
				{
					CompanyId = company.Id,
					SortOptions = W2SortOptions.SSN,
					ShowOptions = W2ShowOptions.All
				}) ?? new List<W2>();

				var w2PreCountResults = Mapper.Map<List<W2>, List<W2W2CReportModel>>(w2PreCount);

				var w2CList = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery
				{
					CompanyId = company.Id,
				}) ?? new List<W2C>();

				var w2Report = Mapper.Map<List<W2C>, List<W2W2CReportModel>>(w2CList);
				var data = new List<W2W2CReportModel>();

				// For each W-2 in SSN order, all W-2C rows with the same SSN are appended first.
				// The W-2 row itself follows only if it has been amended. Example: W-2s A (SSN 1,
				// amended) and B (SSN 2, not amended) with one W-2C c for SSN 1 give [c, A]. B is
				// dropped.
				w2PreCountResults.ForEach(w2 =>
				{
					var res = w2Report.Where(c => w2.EmployeeSocialSecurity == c.EmployeeSocialSecurity);
					data.AddRange(res);
					if (w2.AmendedBy != null)
					{
						data.Add(w2);
					}
				});

				// When nothing matched, the route returns a plain HTML message instead of
				// rendering an empty report.
				if (data.Count == 0)
				{
					return ShowNoData();
				}

				var appSetup = Bus.Query<Application>(new ApplicationQuery());

				var additionalFilters = new Dictionary<string, string>
				{
					{"languageId", appSetup.SystemSetup.Preferences.LanguageId.ToString()}
				};

				return GetReportResponse(data, company, "W2W2C_Detail.rdl", forceDownload, additionalFilters);
			};
		}

		/// <summary>
		/// Wraps the model list as the single data source "w2DataSet" and passes the company name
		/// and the formatted EIN as report parameters. It then renders the named RDL template to
		/// PDF bytes. The download name is the template name, an underscore, the unformatted EIN
		/// and ".pdf". For W2_List.rdl this gives "W2_List.rdl_" plus the EIN plus ".pdf".
		/// </summary>
		private FileResponse GetReportResponse(List<W2ReportModel> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
		{
			var sources = new List<ReportSource>
			{
				new ReportSource
				{
					DataMember = "w2DataSet",
					DataSourceId = "w2DataSource",
					Name = "w2DataSet",
					Value = model,
				}
			};

			var param = new Dictionary<string, string>();
			param.Add("CompanyName", company.Name);
			param.Add("CompanyEIN", company.EIN.ToEIN());

			// Dictionary.Add throws on a repeated key. Extra parameters must therefore not reuse
			// CompanyName or CompanyEIN.
			if (additionalParameters != null)
			{
				foreach (var item in additionalParameters)
				{
					param.Add(item.Key, item.Value);
				}
			}

			var outputName = string.Format("{0}_{1}.pdf", fileName, company.EIN);
			var reportBuilder = new ReportBuilder();
			reportBuilder.ReportDisplayName = "w2DataSet";
			var rdlBytes = reportBuilder.SetRdlReportToBytes(param, sources, fileName, "Pdf");

			var output = new MemoryStream(rdlBytes);

			return new FileResponse(() => output, "application/pdf", outputName, force);
		}

		/// <summary>
		/// This has the same steps as the overload above. It exists for the merged W-2/W-2C row
		/// type used by the /w2w2c route.
		/// </summary>
		private FileResponse GetReportResponse(List<W2W2CReportModel> model, Company company, string fileName, bool force, IDictionary<string, string> additionalParameters = null)
		{
			var sources = new List<ReportSource>
			{
				new ReportSource
				{
					DataMember = "w2DataSet",
					DataSourceId = "w2DataSource",
					Name = "w2DataSet",
					Value = model,
				}
			};

			var param = new Dictionary<string, string>();
			param.Add("CompanyName", company.Name);
			param.Add("CompanyEIN", company.EIN.ToEIN());

			if (additionalParameters != null)
			{
				foreach (var item in additionalParameters)
				{
					param.Add(item.Key, item.Value);
				}
			}

			var outputName = string.Format("{0}_{1}.pdf", fileName, company.EIN);
			var reportBuilder = new ReportBuilder();
			reportBuilder.ReportDisplayName = "w2DataSet";
			var rdlBytes = reportBuilder.SetRdlReportToBytes(param, sources, fileName, "Pdf");

			var output = new MemoryStream(rdlBytes);

			return new FileResponse(() => output, "application/pdf", outputName, force);
		}

		private Response ShowNoData()
		{
			var app = Bus.Query<Application>(new ApplicationQuery());
			// A LanguageId of 1 selects the English message, and any other value selects the
			// Spanish one. The Spanish text keeps an HTML entity because the message is sent as
			// HTML.
			var msg = app.SystemSetup.Preferences.LanguageId == 1
				? "No data was found with the selection criteria."
				: "No se encontraron datos con los criterios de selecci&oacute;n";
			// The string becomes the response body through Nancy's implicit conversion from string
			// to Response.
			return "<br><br><center><span style='font-family:sans-serif;font-size:14pt;font-weight:bold;'>" + msg + "</span></center>";
		}
	}
}
