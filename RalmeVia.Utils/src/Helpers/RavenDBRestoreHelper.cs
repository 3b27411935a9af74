using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalmeVia.Utils.Helpers
{
    public static class RavenDBRestoreHelper
    {
        /// <summary>
        /// True when the backup (a RavenDB dump: GZip JSON whose Docs carry "@metadata") holds no
        /// document of another module, i.e. every "Raven-Clr-Type" of an assembly named
        /// "RalmeVia.Module.*" is of "RalmeVia.Module.{application}" (a PRPay21 backup is not a
        /// PRPay22 one). A file that cannot be read as a dump is not valid either. The stream is
        /// left open; the caller rewinds it.
        /// </summary>
        public static bool IsValidBackupApplicationYear(Stream backup, string application)
        {
            try
            {
                backup.Position = 0;
                JObject dump;
                using (var gzip = new GZipStream(backup, CompressionMode.Decompress, true))
                using (var reader = new JsonTextReader(new StreamReader(gzip, Encoding.UTF8, true, 4096, true)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    dump = JObject.Load(reader);
                }

                return dump["Docs"].Select(d => (string)d["@metadata"]?["Raven-Clr-Type"])
                    .Where(t => t != null && t.Contains(","))
                    .Select(t => t.Substring(t.LastIndexOf(',') + 1).Trim())
                    .Where(a => a.StartsWith("RalmeVia.Module.", StringComparison.OrdinalIgnoreCase))
                    .All(a => string.Equals(a, "RalmeVia.Module." + application, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
