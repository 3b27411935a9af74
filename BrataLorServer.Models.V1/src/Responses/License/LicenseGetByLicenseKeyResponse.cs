/*
 * License lookup result whose Found flag defaults to false. The remaining account, key, user code,
 * product, retired and email fields describe the license that was found.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
	public class LicenseGetByLicenseKeyResponse
	{
		public bool Found { get; set; }
        public string AccountNumber { get; set; }
		public string LicenseKey { get; set; }
	    public string UserCode { get; set; }
		public string Product { get; set; }
        public bool Retired { get; set; }
        public string Email { get; set; }
	}
}
