/*
 * Outcome of an import: success and duplicate flags, record type, duplicate companies, errors and
 * skipped SSNs. No array or list is created here, so each one starts null.
 */
namespace RalmeVia.Module.PRPay22.Models.ImportExport
{
	using System.Collections.Generic;
	#region Usings

	#endregion

	public class ImportResultModel
	{
		#region Properties

		public bool IsSuccess { get; set; }
		public bool DuplicateCompany { get; set; }
		public bool ImportContractorAsCompany { get; set; }
		public bool SkippedSSN { get; set; }
		public string RecordType { get; set; }
		public string[] DuplicateCompanies { get; set; }

		public object[] Errors { get; set; }
		
		public List<string> SkippedSSNs { get; set; }
		#endregion
	}
}
