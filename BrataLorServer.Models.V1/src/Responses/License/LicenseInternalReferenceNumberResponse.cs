/*
 * Single string holding an internal reference number.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
    public class LicenseInternalReferenceNumberResponse
    {
        public string InternalReferenceNumber { get; set; }
    }
}
