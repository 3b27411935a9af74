/*
 * Single-field holder for a business unit name; CompanyEditModel starts with one empty entry.
 */
namespace RalmeVia.Module.PRPay22.Models.Company
{
	#region Usings

	#endregion

	public class CompanyBusinessUnitModel
	{
		#region Properties

		public string Unit { get; set; }

		#endregion Properties
	}
}
