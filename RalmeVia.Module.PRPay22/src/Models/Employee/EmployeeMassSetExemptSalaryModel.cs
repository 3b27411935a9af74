/*
 * Request to set one exempt salary code on many employees at once.
 */
namespace RalmeVia.Module.PRPay22.Models.Employee
{
	using System.Collections.Generic;
	public class EmployeeMassSetExemptSalaryModel
	{
		public List<string> EmployeeIds { get; set; }
		public string ExemptSalaryCode { get; set; }
	}
}
