/*
 * Uninstall request keyed by license alone. It repeats LicenseUninstallRequest's computer, IP,
 * email and language fields but declares LicenseKey itself instead of inheriting BaseRequest, so
 * it has no account number, product or user code.
 */
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseUninstallByLicenseKeyRequest
    {
        public string ComputerName { get; set; }
        public string ComputerIP { get; set; }
        public string PublicIP { get; set; }
        public string Email { get; set; }
        public Language Language { get; set; }
        public string LicenseKey { get; set; }
    }
}
