/*
 * Uninstall request with the same computer, IP, email and language fields as the install request,
 * plus everything inherited from BaseRequest.
 */
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseUninstallRequest : BaseRequest
    {
        public string ComputerName { get; set; }
        public string ComputerIP { get; set; }
        public string PublicIP { get; set; }
        public string Email { get; set; }
        public Language Language { get; set; }
    }
}
