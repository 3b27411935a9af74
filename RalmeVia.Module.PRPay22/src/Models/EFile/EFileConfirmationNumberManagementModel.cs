/*
 * Pairs a company, a list of record ids, an e-file confirmation number and a form type in one
 * request.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.EFile
{
	public class EFileConfirmationNumberManagementModel
	{
		public string CompanyId { get; set; }
		public List<string> Ids { get; set; }
		public string EFileConfirmationNumber { get; set; }
		public string FormType { get; set; }
	}
}
