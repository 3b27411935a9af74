/*
 * Validation request that declares account, product and license key itself instead of inheriting
 * BaseRequest, so it has no UserCode. Otherwise it mirrors LicenseValidationRequest, including the
 * PrPayStats payload, which stays null unless set.
 */
using BrataLorServer.Models.V1.Entities;
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseValidationForPRPayRequest
    {
        public string AccountNumber { get; set; }
        public string ProductCode { get; set; }
        public string LicenseKey { get; set; }
        public string ComputerName { get; set; }
        public string ComputerIP { get; set; }
        public string PublicIP { get; set; }
        public Language Language { get; set; }
        public PrPayStats PrPayStats { get; set; }
    }
}
