// Stand-in for the RavenDB 2.5 server (no registry serves it): a console program that answers the
// "Raven" connection string's URL over HTTP with a small JSON protocol of its own, spoken only by
// the Raven.Client stand-in in stubs/Raven.Client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Raven.Server
{
    /// <summary>
    /// Usage: Raven.Server.exe port dataFolder. Listens on http://+:port/ (all addresses) when the
    /// listener allows it, otherwise on loopback only, until the process is stopped.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Raven.Server.exe <port> <dataFolder>");
                return 1;
            }

            var port = int.Parse(args[0]);
            var server = new DocumentServer(Path.GetFullPath(args[1]));
            var listener = Listen(port);
            Console.WriteLine("Raven.Server stand-in listening on {0} with data in {1}",
                string.Join(", ", listener.Prefixes), server.DataFolder);

            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(server, context));
            }
        }

        static HttpListener Listen(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://+:{0}/", port));
            try
            {
                listener.Start();
                return listener;
            }
            catch (HttpListenerException)
            {
                listener.Close();
            }

            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            return listener;
        }

        static void Handle(DocumentServer server, HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = context.Request;
                JToken body = null;
                if (request.HasEntityBody)
                {
                    using (var reader = new JsonTextReader(new StreamReader(request.InputStream, Encoding.UTF8)))
                    {
                        reader.DateParseHandling = DateParseHandling.None;
                        reader.FloatParseHandling = FloatParseHandling.Decimal;
                        body = JToken.ReadFrom(reader);
                    }
                }

                var segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(Uri.UnescapeDataString).ToArray();
                var result = server.Dispatch(request.HttpMethod, segments, request.QueryString, body);
                Write(response, 200, result);
            }
            catch (NotFoundException e)
            {
                Write(response, 404, e.Message == null ? null : new JObject { { "Error", e.Message } });
            }
            catch (Exception e)
            {
                Write(response, 500, new JObject { { "Error", e.ToString() } });
            }
        }

        static void Write(HttpListenerResponse response, int status, JToken result)
        {
            try
            {
                response.StatusCode = status;
                response.ContentType = "application/json; charset=utf-8";
                var bytes = Encoding.UTF8.GetBytes(result == null ? "" : result.ToString(Formatting.None));
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.OutputStream.Close();
            }
            catch (Exception)
            {
                // The client went away; nothing to answer.
            }
        }
    }

    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Holds the system database (which keeps a "Raven/Databases/{name}" document per database)
    /// and the databases named by those documents.
    /// </summary>
    public class DocumentServer
    {
        const string DatabasePrefix = "Raven/Databases/";

        readonly Dictionary<string, Database> _databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
        readonly Database _system;
        long _etag = DateTime.UtcNow.Ticks;

        public string DataFolder { get; private set; }

        public DocumentServer(string dataFolder)
        {
            DataFolder = dataFolder;
            _system = new Database(this, Path.Combine(dataFolder, "System"));
        }

        internal long NextEtag()
        {
            return Interlocked.Increment(ref _etag);
        }

        public JToken Dispatch(string method, string[] segments, System.Collections.Specialized.NameValueCollection query, JToken body)
        {
            if (segments.Length == 0)
            {
                return new JObject { { "Server", "Raven.Server stand-in" } };
            }

            if (segments.Length == 1 && segments[0] == "databases" && method == "GET")
            {
                return new JArray(DatabaseNames().Cast<object>().ToArray());
            }

            if (segments.Length == 3 && segments[0] == "admin" && segments[1] == "databases")
            {
                if (method == "PUT")
                {
                    CreateDatabase(segments[2], (JObject)body);
                    return null;
                }
                if (method == "DELETE")
                {
                    DeleteDatabase(segments[2], string.Equals(query["hard-delete"], "true", StringComparison.OrdinalIgnoreCase));
                    return null;
                }
            }

            if (segments.Length == 3 && segments[0] == "databases")
            {
                return GetDatabase(segments[1]).Dispatch(method, segments[2], query, body);
            }

            if (segments.Length == 1)
            {
                return _system.Dispatch(method, segments[0], query, body);
            }

            throw new NotFoundException("No such endpoint: /" + string.Join("/", segments));
        }

        IEnumerable<string> DatabaseNames()
        {
            return _system.StartsWith(DatabasePrefix).Select(d => ((string)d["@metadata"]["@id"]).Substring(DatabasePrefix.Length));
        }

        void CreateDatabase(string name, JObject document)
        {
            document = document ?? new JObject();
            document["@metadata"] = new JObject();
            _system.Apply(new List<JObject>
            {
                new JObject { { "Method", "PUT" }, { "Key", DatabasePrefix + name }, { "Document", document } }
            });
            GetDatabase(name);
        }

        void DeleteDatabase(string name, bool hardDelete)
        {
            _system.Apply(new List<JObject> { new JObject { { "Method", "DELETE" }, { "Key", DatabasePrefix + name } } });
            lock (_databases)
            {
                Database database;
                if (_databases.TryGetValue(name, out database))
                {
                    _databases.Remove(name);
                }
                var folder = FolderOf(name);
                if (hardDelete && Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        Database GetDatabase(string name)
        {
            lock (_databases)
            {
                Database database;
                if (_databases.TryGetValue(name, out database))
                {
                    return database;
                }
                if (_system.Get(DatabasePrefix + name) == null)
                {
                    throw new NotFoundException("Could not find a database named: " + name);
                }
                database = new Database(this, FolderOf(name));
                _databases.Add(name, database);
                return database;
            }
        }

        string FolderOf(string name)
        {
            return Path.Combine(DataFolder, "Databases", Uri.EscapeDataString(name.ToLowerInvariant()));
        }
    }

    /// <summary>
    /// The documents of one database, kept in memory and written through to one file per
    /// document (a temporary file renamed over the old one, so a crash leaves either version).
    /// Every document is a JSON object whose "@metadata" holds "@id" and, for entities,
    /// "Raven-Entity-Name"; each collection has an etag that changes whenever one of its
    /// documents does, so clients can keep collections cached.
    /// </summary>
    public class Database
    {
        readonly DocumentServer _server;
        readonly string _folder;
        readonly Dictionary<string, JObject> _docs = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, long> _collectionEtags = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        readonly long _baseEtag;
        readonly object _sync = new object();

        public Database(DocumentServer server, string folder)
        {
            _server = server;
            _folder = folder;
            _baseEtag = server.NextEtag();
            Directory.CreateDirectory(folder);
            foreach (var tmp in Directory.GetFiles(folder, "*.tmp"))
            {
                File.Delete(tmp);
            }
            foreach (var file in Directory.GetFiles(folder, "*.json"))
            {
                var doc = (JObject)Parse(File.ReadAllText(file, Encoding.UTF8));
                _docs[(string)doc["@metadata"]["@id"]] = doc;
            }
        }

        public static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                return JToken.ReadFrom(reader);
            }
        }

        public JToken Dispatch(string method, string operation, System.Collections.Specialized.NameValueCollection query, JToken body)
        {
            switch (operation + " " + method)
            {
                case "docs GET":
                    if (query["id"] != null)
                    {
                        var doc = Get(query["id"]);
                        if (doc == null)
                        {
                            throw new NotFoundException(null);
                        }
                        return doc;
                    }
                    return new JArray(StartsWith(query["startsWith"] ?? string.Empty).Cast<object>().ToArray());
                case "docs POST":
                    return new JArray(body.Select(k => (object)Get((string)k)).ToArray());
                case "collection GET":
                    return Collection(query["name"], query["etag"]);
                case "bulk POST":
                    Apply(body.Cast<JObject>().ToList());
                    return null;
                case "hilo POST":
                    return NextHilo(query["tag"], long.Parse(query["capacity"]));
                case "export GET":
                    return new JObject { { "Docs", new JArray(StartsWith(string.Empty).Cast<object>().ToArray()) } };
                case "import POST":
                    Apply(body["Docs"].Cast<JObject>()
                        .Where(d => d["@metadata"] != null && d["@metadata"]["@id"] != null)
                        .Select(d => new JObject { { "Method", "PUT" }, { "Key", d["@metadata"]["@id"] }, { "Document", d } })
                        .ToList());
                    return null;
            }
            throw new NotFoundException("No such endpoint: " + method + " " + operation);
        }

        public JObject Get(string key)
        {
            lock (_sync)
            {
                JObject doc;
                return _docs.TryGetValue(key, out doc) ? doc : null;
            }
        }

        public List<JObject> StartsWith(string prefix)
        {
            lock (_sync)
            {
                return _docs.Where(d => d.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(d => d.Key, StringComparer.OrdinalIgnoreCase)
                    .Select(d => d.Value)
                    .ToList();
            }
        }

        JObject Collection(string name, string knownEtag)
        {
            lock (_sync)
            {
                long etag;
                if (!_collectionEtags.TryGetValue(name, out etag))
                {
                    etag = _baseEtag;
                }
                var result = new JObject { { "Etag", etag } };
                if (knownEtag != etag.ToString())
                {
                    result["Docs"] = new JArray(_docs.Values.Where(d => string.Equals(EntityName(d), name, StringComparison.OrdinalIgnoreCase))
                        .OrderBy(d => (string)d["@metadata"]["@id"], StringComparer.OrdinalIgnoreCase)
                        .Cast<object>().ToArray());
                }
                return result;
            }
        }

        static string EntityName(JObject doc)
        {
            var name = doc["@metadata"]["Raven-Entity-Name"];
            return name == null || name.Type != JTokenType.String ? null : (string)name;
        }

        /// <summary>
        /// Applies PUT and DELETE commands ({"Method", "Key", "Document"}) in order.
        /// </summary>
        public void Apply(List<JObject> commands)
        {
            lock (_sync)
            {
                foreach (var command in commands)
                {
                    var key = (string)command["Key"];
                    JObject old;
                    if (_docs.TryGetValue(key, out old))
                    {
                        Touch(EntityName(old));
                        key = (string)old["@metadata"]["@id"];
                    }

                    var file = Path.Combine(_folder, Uri.EscapeDataString(key.ToLowerInvariant()) + ".json");
                    if ((string)command["Method"] == "DELETE")
                    {
                        if (old != null)
                        {
                            _docs.Remove(key);
                            File.Delete(file);
                        }
                        continue;
                    }

                    var doc = (JObject)command["Document"].DeepClone();
                    var metadata = doc["@metadata"] as JObject;
                    if (metadata == null)
                    {
                        metadata = new JObject();
                        doc["@metadata"] = metadata;
                    }
                    metadata["@id"] = key;
                    metadata["Last-Modified"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ");
                    metadata.Remove("@etag");
                    Touch(EntityName(doc));

                    var tmp = file + ".tmp";
                    File.WriteAllText(tmp, doc.ToString(Formatting.None), Encoding.UTF8);
                    if (File.Exists(file))
                    {
                        File.Replace(tmp, file, null);
                    }
                    else
                    {
                        File.Move(tmp, file);
                    }
                    _docs[key] = doc;
                }
            }
        }

        void Touch(string collection)
        {
            if (collection != null)
            {
                _collectionEtags[collection] = _server.NextEtag();
            }
        }

        /// <summary>
        /// Reserves the next capacity numbers of a tag in its "Raven/Hilo/{tag}" document and
        /// returns them with the server prefix ("Raven/ServerPrefixForHilo") when one is set.
        /// </summary>
        JObject NextHilo(string tag, long capacity)
        {
            lock (_sync)
            {
                var key = "Raven/Hilo/" + tag;
                var current = Get(key);
                var max = current == null || current["Max"] == null ? 0 : (long)current["Max"];
                Apply(new List<JObject>
                {
                    new JObject
                    {
                        { "Method", "PUT" }, { "Key", key },
                        { "Document", new JObject { { "Max", max + capacity }, { "@metadata", new JObject() } } }
                    }
                });

                var prefixDoc = Get("Raven/ServerPrefixForHilo");
                var prefix = prefixDoc == null || prefixDoc["ServerPrefix"] == null ? string.Empty : (string)prefixDoc["ServerPrefix"];
                return new JObject { { "Low", max + 1 }, { "High", max + capacity }, { "Prefix", prefix } };
            }
        }
    }
}
