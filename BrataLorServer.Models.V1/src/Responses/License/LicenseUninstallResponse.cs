/*
 * Uninstall outcome given as a success flag and a message.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
    public class LicenseUninstallResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
