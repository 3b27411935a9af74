/*
 * Holds process-wide cultures and a mutable module list seeded with CoreConfig; Bootstrapper
 * appends loaded modules, and startup, requests and backups iterate the list.
 */
using System.Collections.Generic;
using System.Globalization;
using RalmeVia.Config;

namespace RalmeVia.Server.Core
{
	public static class Config
	{
		static Config()
		{
			SpanishCulture = new CultureInfo("es-PR");
			EnglishCulture = new CultureInfo("en-US");
            LoadedModules = new List<ModuleConfig>
            {
                new CoreConfig()
            };
		}

		public static CultureInfo SpanishCulture;

		public static CultureInfo EnglishCulture;

        public static List<ModuleConfig> LoadedModules { get; set; }
	}
}
