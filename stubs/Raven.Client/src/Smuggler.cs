// Stand-in for Raven.Smuggler of the RavenDB 2.5 tools (no registry serves it): exports the
// documents of a database to a dump and imports a dump into a database. A dump is the GZip of a
// JSON object {"Indexes": [], "Docs": [...], "Attachments": [], "Transformers": []} whose
// documents carry "@metadata" with "@id", "Raven-Entity-Name" and "Raven-Clr-Type", the layout of
// the real RavenDB 2.x dumps, which are read as well.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Abstractions.Smuggler;
using Raven.Client.Connection;
using Raven.Client.Document;

namespace Raven.Smuggler
{
    public class SmugglerApi
    {
        readonly RavenConnectionStringOptions _connection;

        public SmugglerApi(SmugglerOptions options, RavenConnectionStringOptions connectionStringOptions)
        {
            _connection = connectionStringOptions;
        }

        ServerClient Commands
        {
            get
            {
                var store = new DocumentStore { Url = _connection.Url };
                return (ServerClient)store.DatabaseCommands.ForDatabase(_connection.DefaultDatabase);
            }
        }

        /// <summary>
        /// Writes the database's documents (less those the filters exclude) to the stream, which
        /// is left open.
        /// </summary>
        public Task ExportData(Stream stream, SmugglerOptions options, bool incremental, object lastEtags = null)
        {
            return Task.Factory.StartNew(() =>
            {
                var documents = new JArray(Commands.Export().Where(d => Included((JObject)d, options)).ToArray());
                var dump = new JObject
                {
                    { "Indexes", new JArray() },
                    { "Docs", documents },
                    { "Attachments", new JArray() },
                    { "Transformers", new JArray() },
                };
                using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
                using (var writer = new StreamWriter(gzip, new UTF8Encoding(false)))
                {
                    writer.Write(dump.ToString(Formatting.None));
                }
            });
        }

        /// <summary>
        /// Puts the dump's documents (less those the filters exclude) into the database,
        /// replacing documents with the same keys. The dump may be GZip'ed or plain JSON.
        /// </summary>
        public Task ImportData(Stream stream, SmugglerOptions options)
        {
            return Task.Factory.StartNew(() =>
            {
                var memory = new MemoryStream();
                stream.CopyTo(memory);
                memory.Position = 0;
                var buffer = memory.GetBuffer();
                var zipped = memory.Length > 1 && buffer[0] == 0x1f && buffer[1] == 0x8b;
                Stream input = zipped ? (Stream)new GZipStream(memory, CompressionMode.Decompress) : memory;
                JObject dump;
                using (var reader = new JsonTextReader(new StreamReader(input, Encoding.UTF8)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Decimal;
                    dump = JObject.Load(reader);
                }

                var documents = new JArray((dump["Docs"] ?? new JArray()).Cast<JObject>().Where(d => Included(d, options)).ToArray());
                Commands.Import(documents);
            });
        }

        /// <summary>
        /// A filter keeps (ShouldMatch) or drops the documents whose value at Path (e.g.
        /// "@metadata.@id") equals one of its Values (* matches any text), without regard to
        /// case.
        /// </summary>
        static bool Included(JObject document, SmugglerOptions options)
        {
            foreach (var filter in options.Filters)
            {
                var token = document.SelectToken(string.Join(".", filter.Path.Split('.').Select(p => "['" + p + "']")));
                var value = token == null ? null : token.ToString();
                var matches = value != null && filter.Values.Any(v => TextSearch.Wildcard(v).IsMatch(value));
                if (matches != filter.ShouldMatch)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
