/*
 * Adds a single token string to the inherited base request fields.
 */
namespace BrataLorServer.Models.V1.Requests.Interop
{
    public class InteropGetDataFromApplicationRequest : BaseRequest
    {
        public string Token { get; set; }
    }
}
