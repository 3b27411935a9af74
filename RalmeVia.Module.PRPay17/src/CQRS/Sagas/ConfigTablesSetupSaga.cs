/*
 * Seeds the CFSE code table from a JSON resource embedded in the assembly. It also holds a small
 * handler that only sends CreateRavenIdPrefixCommand. Seeding runs only when the table is empty,
 * so runs after the first leave the stored codes untouched.
 */
using System.Linq;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Logging;
using NLog;
using Newtonsoft.Json;
using System.IO;
using System.Text;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class CreateRavenIdPrefixSagaHandler : SagaHandler<CreateRavenIdPrefixSaga>
  {
    public override void Handle(CreateRavenIdPrefixSaga saga)
    {
      Bus.Send(new CreateRavenIdPrefixCommand());
    }
  }

  public class CreateRavenIdPrefixSaga : ISaga
  {

  }

  public class ConfigTablesSetupSaga : ISaga
  {
    public string Application { get; set; }
  }

  public class ConfigTablesSetupSagaHandler : SagaHandler<ConfigTablesSetupSaga>
  {
    public override void Handle(ConfigTablesSetupSaga saga)
    {

      var codesCFSEsFound = Bus.Query<List<CodesCFSE>>(new CodesCFSEQuery());

      // A single existing code is enough to skip seeding entirely; no merge with the JSON file
      // takes place.
      if (codesCFSEsFound.Count > 0)
        return;

      var assembly = this.GetType().Assembly;
      var sb = new StringBuilder();

      using (var resource = assembly.GetManifestResourceStream("RalmeVia.Module.PRPay17.Static.data.codescfse.json"))
      {
        // A missing resource is logged, and the handler returns without sending anything, which
        // leaves the table empty.
        if (resource == null)
        {
          var log = LogManager.GetLogger("Server");
          log.Error("Unable to find embedded resource RalmeVia.Module.PRPay17.Static.data.codescfse.json in ConfigTablesSetupSagaHandler.");
          return;
        }

        // The whole resource is read into memory as ASCII text before it is deserialized.
        using (var sr = new StreamReader(resource, Encoding.ASCII))
        {
          sb.Append(sr.ReadToEnd());
        }
      }


      var data = JsonConvert.DeserializeObject<List<CodesCFSE>>(sb.ToString());


      // The deserialized list goes to the database in one bulk insert command.
      Bus.Send(new CodesCFSEBulkInsertCommand
      {
        CodesCFSEs = data
      });
    }
  }
}
