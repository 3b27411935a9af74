/*
 * Carries a license key, version, update type and an application name with a preset default.
 */
namespace RalmeVia.Updater.Entities
{
    public class ApplicationVersion
    {
        public string LicenseKey { get; set; }
        public string Application { get; set; } = "PRPay";
        public string Version { get; set; }
        public string UpdateType { get; set; }
    }
}
