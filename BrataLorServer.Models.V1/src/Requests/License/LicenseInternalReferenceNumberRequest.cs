/*
 * Adds nothing to BaseRequest, so only the type itself distinguishes this request.
 */
namespace BrataLorServer.Models.V1.Requests.License
{
    public class LicenseInternalReferenceNumberRequest : BaseRequest
    {
    }
}
