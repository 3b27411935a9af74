/*
 * Describes one module reported by the local PRPay server: its name, version, license key and
 * update type. CheckUpdatesProcess picks one of these to decide which license to check.
 */
using System;

namespace RalmeVia.Updater
{
    public class PRPayVersionLicenseInfo
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string LicenseKey { get; set; }
        public string UpdateType { get; set; }
    }
}
