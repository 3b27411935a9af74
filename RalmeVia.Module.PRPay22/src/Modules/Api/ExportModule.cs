/*
 * Handles a GET request by reading company ids, export type and date range from the query string,
 * passing them to the exporter, and returning its stream as a timestamped text attachment with a
 * cookie set.
 */
using System;
using Nancy;
using Nancy.Cookies;
using Nancy.Responses;
using RalmeVia.Module.PRPay22.Export;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
	public class ExportModule : NancyModule
	{
		public ExportModule(TextExporter exporter) : base(RoutesConfig.Instance.ApiExport)
		{
			Get["/"] = o =>
			{
				var ids = Request.Query.Companies.ToString().Split(',');
				// Enum.Parse is case-sensitive and throws on an unknown name.
				var type = (ExportType) Enum.Parse(typeof (ExportType), Request.Query.ExportType.ToString());
				var from = Convert.ToDateTime(Request.Query.DateFrom.ToString());
				// A missing DateTo leaves the range open-ended.
				var to =  Request.Query.DateTo == null ? DateTime.MaxValue : Convert.ToDateTime(Request.Query.DateTo.ToString());

				var stream = exporter.Export(ids, type, from, to);

				var exportFileName = string.Format("{0}_{1}.txt", type.ToString(), DateTime.Now.ToString("yyyyMMddHHmm"));
				var result = new StreamResponse(() => stream, "application/exported-data")
					.AsAttachment(exportFileName);
				// Path "/" makes the cookie visible site-wide.
				result.Cookies.Add(new  NancyCookie("fileDownload", "true") { Path="/" });
				return result;
			};
		}
	}
}
