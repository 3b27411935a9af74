/*
 * Standalone request holding only a license key, without BaseRequest's other fields.
 */
namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseGetByLicenseKeyRequest
    {
        public string LicenseKey { get; set; }
    }
}
