/*
 * License key and public IP, declared directly rather than through BaseRequest.
 */
namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseUpdateTypeRequest
    {
        public string LicenseKey { get; set; }
        public string PublicIP { get; set; }
    }
}
