using System;
using System.Collections.Generic;
using Nancy.TinyIoc;
using RalmeVia.Config;

namespace RalmeVia.Server.Core
{
	/// <summary>
	/// Represents the server itself as a module, with no name, suite year 0 and no e-file queue; all
	/// hooks are no-ops.
	/// </summary>
	public class CoreConfig : ModuleConfig
	{

		public CoreConfig() : base(string.Empty, 0, string.Empty, eFileQueue:false)
		{
			// This is the only core path that accepts requests from non-local addresses.
			AllowedUrls = new List<string> { "/api/app/replication/client" };
		}

		/// <summary>
		/// This reports the server assembly's version, not that of a plug-in.
		/// </summary>
		public override string Version { get { return GetType().Assembly.GetName().Version.ToString(); } }
		public override void SetDependencies(TinyIoCContainer container)
		{
		}

		public override void InitializeLicensing(TinyIoCContainer container)
		{
		}

		public override void SetRequestDependencies(TinyIoCContainer container)
		{
		}

		public override void SetConfigTables(TinyIoCContainer container)
		{
		}

		public override void GatherStatistics(TinyIoCContainer container)
		{
		}

		public override void RunMigrations(TinyIoCContainer container)
		{
		}

		public override void CheckReplicationStatus()
		{
		}
	}
}
