/*
 * Serves two GET endpoints under the Christmas bonus route: one returns the result of
 * CalculateNumberOfEmployees for a company as JSON, the other renders an RDL bonus report as a
 * file download. The report endpoint reads the law variant from rType and loads application
 * settings through the query bus. It returns a bad-request message when no rows come back.
 * Otherwise it passes the rows to GetReportBuilded, which renders them to bytes through
 * ReportBuilder.
 */
using Nancy;
using Newtonsoft.Json.Linq;
using RalmeVia.Config.Concrete;
using RalmeVia.Data.Concrete;
using RalmeVia.Data.Concrete.Repositories;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.RdlBuilder;
using RalmeVia.Utils.Common;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Utils.Models;
using simplyCQRS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
	public class ChristmasBonusModule : NancyModule
	{
		public ChristmasBonusModule()
			: base(RoutesConfig.Instance.ApiChrBonus)
		{
			Get["/info"] = _ =>
			{
				var service = new CalculateChristmasBonus();
				var companyId = (string)Request.Query["companyId"];
				ChristmasBonusReportModel result = service.CalculateNumberOfEmployees(companyId);

				return Response.AsJson(result, HttpStatusCode.OK);
			};

			Get["/report"] = _ =>
			{
				var service = new CalculateChristmasBonus();
				var application = Bus.Query<Application>(new ApplicationQuery());
				// TryParse overwrites the initial 1 in every case: a missing rType parses "0", and
				// unparsable text also leaves 0. Only the value 2 selects the post-reform branch
				// and the Law4 RDL; for example, rType=abc gives the standard report.
				var law = 1;
				int.TryParse((string)Request.Query["rType"] ?? "0", out law);
				var parameters = service.ChristmasBonusEmployeeReport((string)Request.Query["companyId"], application, law == 2);
				// The message is built before the emptiness check but is used only when no rows
				// were returned.
				var message = NoDataMessage(application.SystemSetup.Preferences.LanguageId, law == 2);
				if (parameters.Count == 0)
					return Response.BadRequestAsJson(message);

				var forceDownload = (bool)Request.Query["forceDownload"];
				var companyName = parameters.Select(x => x.CompanyName).FirstOrDefault();

				object reportParams = new XmasReportParameters
				{
					maskSSN = application.SystemSetup.MaskSSN,
					reportType = law
				};
				// The RDL file name and the law == 2 flag passed to the service must agree, so
				// both depend on the same comparison.
				var reportName = law == 2 ? "ChristmasBonusReportLaw4.rdl" : "ChristmasBonusReport.rdl";

				return GetReportBuilded((string)Request.Query["eType"], companyName, reportParams, parameters, reportName, "dspayroll", forceDownload);
			};
		}

		private Response GetReportBuilded(string eType, string companyName, object reportParams, object dataSource,
			string reportName, string dataMember, bool forced)
		{
			// Any eType other than exactly "pdf", including a missing one, falls through to Excel
			// in all three choices.
			var extension = eType == "pdf" ? ".pdf" : ".xls";
			var type = eType == "pdf" ? ExportType.Pdf : ExportType.Excel;
			var contentType = eType == "pdf" ? "application/pdf" : "application/vnd.ms-excel";
			// Removes every non-word character before the name goes into the download file name,
			// so "Acme, Inc." becomes "AcmeInc".
			companyName = Regex.Replace(companyName, @"\W", string.Empty);

			var dsReport = new List<ReportSource>
			{
				new ReportSource()
				{
					// The same dataMember string fills both DataMember and Name.
					DataMember = dataMember,
					DataSourceId = "dsReport",
					Name = dataMember,
					Value = dataSource
				}
			};

			var exportFileName = $"ChristmasBonusReport_{companyName}{extension}";
			var displayName = "dspayment";
			var reportBuilder = new ReportBuilder { ReportDisplayName = displayName };
			var excelBytes = reportBuilder.SetRdlReportToBytes(reportParams, dsReport, reportName, type.ToString());
			var memoryStream = new MemoryStream(excelBytes);
			// The factory returns the one MemoryStream built above rather than creating a new
			// stream on each call.
			return new FileResponse(() => { return memoryStream; }, contentType, exportFileName, forced);
		}

		private string NoDataMessage(int languageId, bool isPostReform)
		{
			if (isPostReform)
			{
				// A languageId of 2 selects the Spanish notice; every other value gets the English
				// one.
				return languageId == 2
					? "AVISO: De acuerdo a los cambios aprobados en la nueva Reforma Laboral para los empleados de nueva contratación, usted deberá ir al perfil del empleado y marcar a aquellos empleados que contrató en o después del 26 de enero de 2017."
					: "NOTICE: Due to the changes approved in the new Labor Reform for newly recruited employees, you must go to the employee profile and mark those employees you hired on or after January 26, 2017.";
			}

			return MessageHelper.NoData(languageId);
		}
	}
}
