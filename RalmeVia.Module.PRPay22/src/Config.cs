/*
 * Wires the 2022 PRPay module into the host's module lifecycle by overriding the `ModuleConfig`
 * hooks. Mapping setup is timed and logged, and a failure there is logged as fatal but not
 * rethrown. Licensing, config-table setup and statistics work are each handed off as sagas through
 * `Bus`, each tagged with this module's `Name`. A per-request math helper is registered in the
 * container, and replication status is read over HTTP from the local host and written only to the
 * log. All logging goes through the single "Server" NLog logger held in `_nlog`.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using Nancy.TinyIoc;
using NLog;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Utils.Helpers;
using RalmeVia.Utils.Replication;
using simplyCQRS;
using Logger = NLog.Logger;

namespace RalmeVia.Module.PRPay22
{
    public class Config : ModuleConfig
    {
        private Logger _nlog = LogManager.GetLogger("Server");

        /// <summary>
        /// Shared read-only by the PDF mappings to format month names in Spanish, for example the
        /// fiscal-year span on the CFSE form.
        /// </summary>
        public static CultureInfo SpanishCulture = new CultureInfo("es-PR");

        /// <summary>
        /// English counterpart to `SpanishCulture`, used for the English copy of the same dates.
        /// </summary>
        public static CultureInfo EnglishCulture = new CultureInfo("en-US");

        public Config()
          : base("PRPay", 2022, "N-PRPay22", true)
        {
        }

        public override string Version
        {
            get
            {
                // Reads the version of the assembly that holds this class, so it follows this
                // module's build rather than the host executable.
                return GetType().Assembly.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// The container argument is not used. Timing is stopped and logged in the finally block,
        /// so the elapsed milliseconds are logged on both success and failure. The exception is
        /// swallowed, so the caller continues either way; only the "Done" message shows that
        /// mappings were set.
        /// </summary>
        public override void SetDependencies(TinyIoCContainer container)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var failed = false;
            _nlog.Info(string.Format("Configuring mappings for {0}.", Name));
            try
            {
                AutoMapperConfig.Set(null);
            }
            catch (Exception ex)
            {
                failed = true;
                _nlog.Fatal(string.Format("Error configuring mappings for {0}.", Name), ex);
            }
            finally
            {
                stopwatch.Stop();
                _nlog.Info(string.Format("Configuring mappings for {0} took {1}ms.", Name, stopwatch.ElapsedMilliseconds));
            }
            if (failed)
                return;
            _nlog.Info(string.Format("Done configuring mappings for {0}.", Name));
        }

        public override void InitializeLicensing(TinyIoCContainer container)
        {
            Bus.Execute(new SetInstallationDateSaga
            {
                Application = Name
            });
        }

        public override void SetConfigTables(TinyIoCContainer container)
        {
            Bus.Execute(new ConfigTablesSetupSaga
            {
                Application = Name
            });
            Bus.Execute(new CreateRavenIdPrefixSaga());
        }

        /// <summary>
        /// Looks up two store configs by name, one for this module and one for
        /// `ContextLogger.Server`. If this module has no store config, no statistics saga is sent.
        /// </summary>
        public override void GatherStatistics(TinyIoCContainer container)
        {
            var documentStore = container.Resolve<DocumentStoreCollection>();
            var moduleConfig = documentStore.GetDocumentStoreConfigByModuleName(Name);
            var exampleConfig = documentStore.GetDocumentStoreConfigByModuleName(ContextLogger.Server);
            if (moduleConfig == null)
                return;
            Bus.Execute(new StatisticsGatherSaga
            {
                Application = Name,
                DocumentStore = moduleConfig.Store,
                RalmeViaDocumentStore = exampleConfig.Store
            });
        }

        public override void RunMigrations(TinyIoCContainer container)
        {
        }

        public override void SetRequestDependencies(TinyIoCContainer container)
        {
            // Registered in `SetRequestDependencies`, so it is set up in the per-request container
            // rather than at module startup.
            container.Register<IMathHelper, MathHelper>();
        }

        /// <summary>
        /// Queries the replication endpoint on localhost at the "port" app setting. A result
        /// without `Success` logs nothing, and any exception is logged at Info level and not
        /// rethrown.
        /// </summary>
        public override void CheckReplicationStatus()
        {
            try
            {
                _nlog.Info($"Getting replication info for {Name}.");
                var port = ConfigurationManager.AppSettings.Get("port");
                var result = ReplicationConfig.Get($"http://localhost:{port}", Name);
                if (result.Success)
                {
                    var retVal = new List<string> { $"Replication result for {Name}:" };
                    retVal.Add($"\tReplication server: {result.Response.Server ?? "none"}.");
                    retVal.Add($"\tReplication clients: {(result.Response.Clients.Count > 0 ? string.Join(", ", result.Response.Clients) : "none")}.");
                    // Both parts must be empty to count as not configured; for example, `Server`
                    // null with clients ["a"] is still reported as configured.
                    var info = string.IsNullOrWhiteSpace(result.Response.Server) && result.Response.Clients.Count == 0
                                ? $"{Name} does not seem to be configured for replication."
                                : $"{Name} seems to be configured for replication.";
                    retVal.Add($"\t{info}");
                    _nlog.Info(string.Join("\n", retVal));
                }
            }
            catch (Exception ex)
            {
                _nlog.Info($"Replication result for {Name}:\n" +
                          $"\tAn error ocurred while attempting to retrieve replication info for {Name}. This is not necessarily a critical error. The error was: {ex.Message}");
            }
        }
    }
}
