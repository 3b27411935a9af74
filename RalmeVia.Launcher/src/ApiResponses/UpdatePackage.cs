/*
 * Holds the result of an update check: its status, the versions it moves from and to, and an
 * update URL.
 */
namespace RalmeVia.Launcher.ApiResponses
{
    public class UpdatePackage
    {
        public UpdateStatus Status { get; set; }
        public string VersionFrom { get; set; }
        public string VersionTo { get; set; }
        public string UpdateUrl { get; set; }
    }
}
