/*
 * Writes one named connection string into a given .config file. Set opens the file as a mapped exe
 * configuration, overwrites the entry's value when ContainsConnectionString finds its name, adds a
 * new entry otherwise, and then saves the file.
 */
using System.Configuration;
using System.Linq;

namespace RalmeVia.CustomActions
{
    public static class ConnectionString
    {
        public static void Set(string configFile, string key, string value)
        {
            var configFileMap = new ExeConfigurationFileMap { ExeConfigFilename = configFile };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            var connectionStringsSection = configuration.ConnectionStrings;
            if (ContainsConnectionString(key, connectionStringsSection.ConnectionStrings))
            {
                connectionStringsSection.ConnectionStrings[key].ConnectionString = value;
            }
            else
            {
                connectionStringsSection.ConnectionStrings.Add(new ConnectionStringSettings(key, value));
            }
            configuration.Save();
        }

        private static bool ContainsConnectionString(string key, ConnectionStringSettingsCollection connectionStrings)
        {
            // Names are compared with ordinal, case-sensitive equality. The Cast is needed because
            // the collection is only non-generically enumerable.
            return connectionStrings.Cast<ConnectionStringSettings>().Any(connectionString => connectionString.Name == key);
        }
    }
}
