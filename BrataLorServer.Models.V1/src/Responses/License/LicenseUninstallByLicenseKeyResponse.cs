/*
 * Success flag and message, the same shape as LicenseUninstallResponse.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
    public class LicenseUninstallByLicenseKeyResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
