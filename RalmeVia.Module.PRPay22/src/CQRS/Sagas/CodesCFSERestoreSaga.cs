/*
 * Rebuilds the stored CFSE code list from the JSON file embedded in this assembly. Existing codes
 * are deleted first if any are present. The file is then read, deserialized into CodesCFSE
 * objects, saved, and returned to the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using NLog;
using Newtonsoft.Json;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    using simplyCQRS;
    /// <summary>
    /// Carries no data; sending it triggers a full restore.
    /// </summary>
    public class CodesCFSERestoreSaga : ISaga { }

    public class CodesCFSERestoreSagaHandler : SagaHandler<CodesCFSERestoreSaga, List<CodesCFSE>>
    {
        public override List<CodesCFSE> Handle(CodesCFSERestoreSaga saga)
        {
            var codesCFSEs = Bus.Query<List<CodesCFSE>>(new CodesCFSEQuery());
            // The delete runs before the save, so the restored codes replace the existing ones
            // rather than adding to them.
            if (codesCFSEs.Count > 0)
            { Bus.Send(new CodesCFSEDeleteAllCommand()); }
             
            var assembly = GetType().Assembly;
            var strB = new StringBuilder();
            // Retrieve file with CFSE Codes
            using (var stream = assembly.GetManifestResourceStream("RalmeVia.Module.PRPay22.Static.data.codescfse.json"))
            {
                if (stream == null)
                {
                    LogManager.GetLogger("Server").Error("Unable to find embedded resource RalmeVia.Module.PRPay22.Static.data.codescfse.json in CodesCFSERestoreSagaHandler.");
                }
                // The file is read as UTF-8, so non-ASCII characters in the Spanish
                // descriptions are kept.
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    strB.Append(reader.ReadToEnd());
                }
            }
            var jsonStr = strB.ToString();
            // The JSON must be an array of CodesCFSE objects; the same deserialized list is both
            // saved and returned.
            var result = JsonConvert.DeserializeObject<List<CodesCFSE>>(jsonStr);
            Bus.Send(new CodesCFSESaveCommand { CodesCFSEs = result });
            return result;
        }
    }
}
