/*
 * Result of an export: messages, an output stream, a file name and errors; none of these are
 * pre-set here.
 */
namespace RalmeVia.Module.PRPay22.Models.ImportExport
{
	using System.Collections.Generic;
	using System.IO;

	public class ExportResultModel
	{
		#region Properties

		public List<string> MessageList { get; set; }
		public Stream OutputStream { get; set; }
		public string FileName { get; set; }
		public string[] Errors { get; set; }

		#endregion Properties
	}
}
