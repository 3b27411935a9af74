/*
 * Describes an available update: its status, version range and download URL.
 */
namespace RalmeVia.Updater.Entities
{
    public class UpdatePackage
    {
        public UpdateStatus Status { get; set; }
        public string VersionFrom { get; set; }
        public string VersionTo { get; set; }
        public string UpdateUrl { get; set; }
    }
}
