// Stand-in for the Command Center update server (setting CommandCenter; no registry serves it): a loopback HTTP server that answers the updater's version checks from a folder of published versions and serves their patch files.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace CommandCenter
{
    public class UpdateReadyRequest
    {
        public string Application { get; set; }
        public string VersionFrom { get; set; }
        public string VersionTo { get; set; }
    }

    /// <summary>
    /// Usage: CommandCenter.exe &lt;port&gt; &lt;versions folder&gt; &lt;api key&gt;. The folder holds one
    /// subfolder per published version, named by its version (e.g. 2.3.1), each with the file
    /// prpay.patch that brings an install to that version; the newest version is the highest.
    /// </summary>
    public static class Program
    {
        private const string PatchFile = "prpay.patch";

        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: CommandCenter.exe <port> <versions folder> <api key>");
                return 1;
            }

            var port = int.Parse(args[0]);
            var folder = args[1];
            var apiKey = args[2];

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"CommandCenter listening on http://localhost:{port}/ with versions in {Path.GetFullPath(folder)}");

            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context, folder, apiKey);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Write(context, 500, Encoding.UTF8.GetBytes(ex.Message), "text/plain");
                }
            }
        }

        private static void Handle(HttpListenerContext context, string folder, string apiKey)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            var route = context.Request.HttpMethod + " " + path.ToLowerInvariant();

            if (route == "POST /api/v2/latestversion" || route == "POST /api/v2/checkifupdateready")
            {
                // The updater sends the key as the bare Authorization header.
                if (context.Request.Headers["Authorization"] != apiKey)
                {
                    Write(context, 401, new byte[0], "text/plain");
                    return;
                }

                if (route == "POST /api/v2/latestversion")
                {
                    LatestVersion(context, folder);
                }
                else
                {
                    CheckIfUpdateReady(context, folder, JsonConvert.DeserializeObject<UpdateReadyRequest>(body) ?? new UpdateReadyRequest());
                }

                return;
            }

            // GET /patches/<version>/prpay.patch, the UpdateUrl handed out above (a plain download,
            // sent without the key).
            var segments = path.Split('/');
            if (context.Request.HttpMethod == "GET" && segments.Length == 4 && segments[1] == "patches" && segments[3] == PatchFile)
            {
                var patch = FindPatch(folder, Uri.UnescapeDataString(segments[2]));
                if (patch != null)
                {
                    Write(context, 200, File.ReadAllBytes(patch), "application/octet-stream");
                    return;
                }
            }

            Write(context, 404, Encoding.UTF8.GetBytes("Not found: " + route), "text/plain");
        }

        private static void LatestVersion(HttpListenerContext context, string folder)
        {
            var latest = PublishedVersions(folder).OrderByDescending(v => Version.Parse(v)).FirstOrDefault();
            if (latest == null)
            {
                Write(context, 404, new byte[0], "text/plain");
                return;
            }

            WriteJson(context, new { Version = latest });
        }

        private static void CheckIfUpdateReady(HttpListenerContext context, string folder, UpdateReadyRequest request)
        {
            if (request.VersionTo == null || FindPatch(folder, request.VersionTo) == null)
            {
                WriteJson(context, new { Status = "Error", request.VersionFrom, request.VersionTo });
                return;
            }

            var updateUrl = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/patches/" + Uri.EscapeDataString(request.VersionTo) + "/" + PatchFile;
            WriteJson(context, new { Status = "Ready", request.VersionFrom, request.VersionTo, UpdateUrl = updateUrl });
        }

        /// <summary>
        /// The names of the subfolders that read as a version.
        /// </summary>
        private static string[] PublishedVersions(string folder)
        {
            Version parsed;
            return Directory.Exists(folder)
                       ? Directory.GetDirectories(folder).Select(Path.GetFileName).Where(n => Version.TryParse(n, out parsed)).ToArray()
                       : new string[0];
        }

        private static string FindPatch(string folder, string version)
        {
            var published = PublishedVersions(folder).FirstOrDefault(v => v == version);
            if (published == null)
            {
                return null;
            }

            var patch = Path.Combine(folder, published, PatchFile);
            return File.Exists(patch) ? patch : null;
        }

        private static void WriteJson(HttpListenerContext context, object value)
        {
            Write(context, 200, new UTF8Encoding(false).GetBytes(JsonConvert.SerializeObject(value)), "application/json");
        }

        private static void Write(HttpListenerContext context, int statusCode, byte[] bytes, string contentType)
        {
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
