/*
 * Identifies a filing by license key, EIN, form and filing period, and does not inherit
 * BaseRequest.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormEfileStatusFromLegacyRequest
    {
        public string LicenseKey { get; set; }
        public string Ein { get; set; }
        public string Form { get; set; }
        public string FilingPeriod { get; set; }
    }
}
