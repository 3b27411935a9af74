/*
 * Sets one appSettings key in a given .config file: overwrites the value when the key exists,
 * otherwise adds a new key, then saves the file, following the same open, update and save steps as
 * the connection-string writer.
 */
using System.Configuration;
using System.Linq;

namespace RalmeVia.CustomActions
{
    public static class EditAppSettings
    {
        public static void Set(string configFile, string key, string value)
        {
            var configFileMap = new ExeConfigurationFileMap { ExeConfigFilename = configFile };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

            if (configuration.AppSettings.Settings.AllKeys.Contains(key))
            {
                configuration.AppSettings.Settings[key].Value = value;
            }
            else
            {
                configuration.AppSettings.Settings.Add(new KeyValueConfigurationElement(key, value));
            }
            configuration.Save();
        }
    }
}
