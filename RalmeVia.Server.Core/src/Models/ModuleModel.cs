/*
 * Describes one module by category, name, version, path, license key, update type and year, all
 * kept as strings.
 */
namespace RalmeVia.Server.Core.Models
{
    public class ModuleModel
    {
        public string Category { get; set; }

        public string Module { get; set; }

        public string Version { get; set; }

        public string Path { get; set; }

        public string LicenseKey { get; set; }

        public string UpdateType { get; set; }

        public string Year { get; set; }
    }
}
