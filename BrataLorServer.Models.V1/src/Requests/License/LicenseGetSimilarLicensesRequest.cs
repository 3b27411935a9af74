/*
 * Holds just a license key and does not inherit BaseRequest.
 */
namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseGetSimilarLicensesRequest
    {
        public string LicenseKey { get; set; }
    }
}
