/*
 * Exposes one application-scoped flag, UseChromeIfAvailable, through a single synchronized shared
 * instance; when the config file sets no value the flag reads True.
 */
using System.Configuration;

namespace RalmeVia.Launcher.Properties
{
    /// <summary>
    /// Settings read from the applicationSettings section of PRPayLauncher.exe.config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool UseChromeIfAvailable
        {
            get { return (bool)this["UseChromeIfAvailable"]; }
        }
    }
}
