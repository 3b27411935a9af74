/*
 * Install request extending BaseRequest with computer name, local and public IP, email and
 * language; Language reads as English when left unset.
 */
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseInstallRequest :BaseRequest
    {
        public string ComputerName { get; set; }
        public string ComputerIP { get; set; }
        public string PublicIP { get; set; }
        public string Email { get; set; }
        public Language Language { get; set; }
    }
}
