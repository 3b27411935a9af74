/*
 * Holds the name, PIN and title of the company's authorized IRS signer.
 */
namespace RalmeVia.Module.PRPay22.Models.Company
{
	public class AuthorizedIRSSignerModel
	{
		public string ContactName { get; set; }

		public string PIN { get; set; }

		public string Title { get; set; }
	}
}
