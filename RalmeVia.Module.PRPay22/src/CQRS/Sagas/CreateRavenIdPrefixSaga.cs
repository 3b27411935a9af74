/*
 * Defines two setup sagas. CreateRavenIdPrefixSaga carries no data, and its handler only sends
 * CreateRavenIdPrefixCommand. ConfigTablesSetupSaga seeds the CFSE code table: if the query finds
 * no codes, its handler reads a JSON array of codes from a resource embedded in this assembly and
 * sends them all in one bulk insert command. If any code already exists, the handler does nothing,
 * so repeated runs don't insert duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using Raven.Json.Linq;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class ConfigTablesSetupSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class CreateRavenIdPrefixSaga : ISaga
    {
        
    }

    public class CreateRavenIdPrefixSagaHandler : SagaHandler<CreateRavenIdPrefixSaga>
    {
        public override void Handle(CreateRavenIdPrefixSaga saga)
        {
            Bus.Send(new CreateRavenIdPrefixCommand());
        }
    }

    public class ConfigTablesSetupSagaHandler : SagaHandler<ConfigTablesSetupSaga>
    {
        public override void Handle(ConfigTablesSetupSaga saga)
        {
            #region CodesCFSE
            
            var codesCFSEQuery = Bus.Query<List<CodesCFSE>>(new CodesCFSEQuery());
            // A single existing code skips seeding entirely, so a partly filled table is not
            // topped up.
            if (codesCFSEQuery.Count > 0)
                return;

            var currentAssembly = this.GetType().Assembly;
            
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The name must match the manifest resource name exactly. If the stream is not found,
            // the handler logs an error and returns without inserting anything.
            using (var resourceStream = currentAssembly.GetManifestResourceStream("RalmeVia.Module.PRPay22.Static.data.codescfse.json"))
            {
                if (resourceStream == null)
                {
                    NLog.LogManager.GetLogger("Server").Error("Unable to find embedded resource RalmeVia.Module.PRPay22.Static.data.codescfse.json in ConfigTablesSetupSagaHandler.");
                    return;
                }
                // The file is read as UTF-8, so non-ASCII characters such as accents in the
                // Spanish text are preserved.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(resourceStream, Encoding.UTF8))
                {
                    sb.Append(reader.ReadToEnd());
                }
            }
            // The whole deserialized list goes out in one command, so an empty JSON array sends an
            // empty insert.
            var codesCSFEInserts = JsonConvert.DeserializeObject<List<CodesCFSE>>(sb.ToString());
            Bus.Send(new CodesCFSEBulkInsertCommand() { CodesCFSEs = codesCSFEInserts });
            #endregion
        }
    }
}
