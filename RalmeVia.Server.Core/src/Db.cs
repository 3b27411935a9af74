/*
 * Supplies a fixed database name; AutomaticBackupTask opens its store on it.
 */
using RalmeVia.Data;
using Raven.Client;

namespace RalmeVia.Server.Core
{
	public class Db : IDatabaseConfig
	{
		public string Database
		{
			get { return "RalmeVia"; }
		}
	}
}
