/*
 * Success flag, error array and a token string.
 */
namespace BrataLorServer.Models.V1.Responses.Interop
{
    public class InteropImportFromApplicationResponse
    {
        public bool Success { get; set; }
        public string[] Errors { get; set; }
        public string Token { get; set; }
    }
}
