/*
 * Validation request on top of BaseRequest carrying computer identity, language and an attached
 * PrPayStats snapshot; an unset Language reads as English and an unset PrPayStats as null.
 */
using BrataLorServer.Models.V1.Entities;
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseValidationRequest :BaseRequest
    {
        public string ComputerName { get; set; }
        public string ComputerIP { get; set; }
        public string PublicIP { get; set; }
        public Language Language { get; set; }
        public PrPayStats PrPayStats { get; set; }
    }
}
