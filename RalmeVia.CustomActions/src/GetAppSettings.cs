/*
 * Reads one appSettings key from a given .config file as an integer, returning 0 when the key is
 * absent and when its value does not parse, so a stored 0 cannot be told apart from a missing key.
 */
using System.Configuration;
using System.Linq;

namespace RalmeVia.CustomActions
{
    public static class GetAppSettings
    {
        public static int Get(string configFile, string key)
        {
            var configFileMap = new ExeConfigurationFileMap { ExeConfigFilename = configFile };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

            if (!configuration.AppSettings.Settings.AllKeys.Contains(key))
            {
                return 0;
            }

            var value = configuration.AppSettings.Settings[key].Value;

            var valueAsInt = 0;
            if (!int.TryParse(value, out valueAsInt))
            {
                return 0;
            }

            return valueAsInt;
        }
    }
}
