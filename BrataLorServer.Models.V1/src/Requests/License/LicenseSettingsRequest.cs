/*
 * Carries only a license key and does not derive from BaseRequest.
 */
namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseSettingsRequest
    {
        public string LicenseKey { get; set; }
    }
}
