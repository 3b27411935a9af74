// Stand-in for the BrataLor vendor cloud (setting BrataLorUrl; no registry serves it): a loopback HTTP server that refuses every licence call and keeps the e-file submissions it is sent.
using System;
using System.IO;
using System.Net;
using System.Text;
using BrataLorServer.Models.V1.Requests.TaxForm;
using BrataLorServer.Models.V1.Responses.License;
using BrataLorServer.Models.V1.Responses.TaxForm;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrataLorServer
{
    /// <summary>
    /// Usage: BrataLorServer.exe &lt;port&gt; &lt;data folder&gt;. Requests are served one at a time.
    /// </summary>
    public static class Program
    {
        private const string Refused = "This server grants no licence.";

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() }
        };

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: BrataLorServer.exe <port> <data folder>");
                return 1;
            }

            var port = int.Parse(args[0]);
            var store = new TaxFormStore(args[1]);

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"BrataLorServer listening on http://localhost:{port}/ with data in {Path.GetFullPath(args[1])}");

            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context, store);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Write(context, 500, ex.Message, "text/plain");
                }
            }
        }

        private static void Handle(HttpListenerContext context, TaxFormStore store)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var route = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            switch (route)
            {
                // Licence calls: the answer is always the refused state the callers read as failure.
                case "POST /api/v1/license/check_prpay":
                    WriteJson(context, new LicenseValidationForPRPayResponse { Success = false, Retired = false, Message = Refused });
                    return;

                case "POST /api/v1/license/install":
                    WriteJson(context, new LicenseInstallResponse { Success = false, Message = Refused });
                    return;

                case "POST /api/v1/license/uninstall_by_licensekey":
                case "POST /api/v1/license/uninstallblob":
                    WriteJson(context, new LicenseUninstallResponse { Success = false, Message = Refused });
                    return;

                // Tax-form calls.
                case "POST /api/v1/taxform/efile/send":
                    WriteJson(context, Send(JsonConvert.DeserializeObject<TaxFormEfileSendRequest>(body, Settings), store));
                    return;

                case "POST /api/v1/taxform/efile/status":
                    WriteJson(context, Status(JsonConvert.DeserializeObject<TaxFormEfileStatusRequest>(body, Settings), store));
                    return;

                default:
                    Write(context, 404, "Not found: " + route, "text/plain");
                    return;
            }
        }

        private static TaxFormEfileSendResponse Send(TaxFormEfileSendRequest request, TaxFormStore store)
        {
            var error = CheckSend(request);
            if (error != null)
            {
                return new TaxFormEfileSendResponse { Success = false, Errors = new[] { error } };
            }

            var kept = store.Add(request);
            return new TaxFormEfileSendResponse { Success = true, Id = kept.Id, EfileStatus = kept.Status, Errors = new string[0] };
        }

        private static string CheckSend(TaxFormEfileSendRequest request)
        {
            if (request == null)
            {
                return "The request has no body.";
            }

            if (string.IsNullOrWhiteSpace(request.Form))
            {
                return "Form is required.";
            }

            if (string.IsNullOrEmpty(request.Data))
            {
                return "Data is required.";
            }

            try
            {
                Convert.FromBase64String(request.Data);
            }
            catch (FormatException)
            {
                return "Data is not Base64 text.";
            }

            return null;
        }

        private static TaxFormEfileStatusResponse Status(TaxFormEfileStatusRequest request, TaxFormStore store)
        {
            // Ids this server never issued are left out, which the callers read as "no status".
            var response = new TaxFormEfileStatusResponse();
            foreach (var id in request?.TaxFormIds ?? new string[0])
            {
                var kept = id == null ? null : store.Find(id);
                if (kept != null)
                {
                    response.EfileStatus[id] = new EfileStatus { Status = kept.Status };
                }
            }

            return response;
        }

        private static void WriteJson(HttpListenerContext context, object value)
        {
            Write(context, 200, JsonConvert.SerializeObject(value, Settings), "application/json");
        }

        private static void Write(HttpListenerContext context, int statusCode, string text, string contentType)
        {
            var bytes = new UTF8Encoding(false).GetBytes(text);
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
