/*
 * One row of the retention benefit report: an employee's id, entity, SSN, name parts and location,
 * plus two separate decimal wage amounts, MariaWages and IrmaWages.
 */
namespace RalmeVia.Module.PRPay22.Models.Hacienda499R
{
	using RalmeVia.Module.PRPay22.Data.Entities;
	using RalmeVia.Module.PRPay22.Models.Month;


	public class Hacienda499R1BRetentionBenefitReportModel 
	{
		public string EmployeeId { get; set; }
		public Employee Employee { get; set; }
		public string SSN { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string SecondLastName { get; set; }
		public decimal MariaWages { get; set; }
		public decimal IrmaWages { get; set; }
		public string Location { get; set; }
	}
}
