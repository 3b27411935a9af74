/*
 * Result of an update check with status, message, installed and latest versions; StatusCode
 * serializes as its enum member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Updater.Entities
{
    public class CheckForUpdatesResult
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public CheckForUpdatesResultStatus StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string InstalledVersion { get; set; }
        public string LatestVersion { get; set; }
    }
}
