/*
 * Success flag with a license key string and a message text.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
    public class LicenseInstallResponse
    {
        public bool Success { get; set; }
        public string LicenseKey { get; set; }
        public string Message { get; set; }
    }
}
