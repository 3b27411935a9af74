/*
 * Validation outcome with success, license key, a retired flag, four feature flags, an update URL,
 * a message and an IRSeFile string; every bool is false unless set.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
	public class LicenseValidationResponse
	{
		public bool Success { get; set; }
		public string LicenseKey { get; set; }
        public bool Retired { get; set; }
		public bool eFile { get; set; }
		public bool Stats { get; set; }
		public bool Invoice { get; set; }
		public bool Queue { get; set; }
        public string UpdateUrl { get; set; }
        public string Message { get; set; }
        public string IRSeFile { get; set; }
	}
}
