/*
 * Account, product, user and license strings that many request classes inherit; each is null until
 * set.
 */
namespace BrataLorServer.Models.V1.Requests
{
    public class BaseRequest
    {
        public string AccountNumber { get; set; }
        public string ProductCode { get; set; }
        public string UserCode { get; set; }
        public string LicenseKey { get; set; }
    }
}
