/*
 * Carries a single account number string.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
    public class LicenseParentAccountResponse
    {
        public string AccountNumber { get; set; }
    }
}
