// Stand-in for Nancy 1.x (no registry serves it): the request a host hands to the engine, with its
// query, url-encoded and multipart form, files, cookies and a seekable body.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Nancy
{
    public class Request
    {
        private readonly IDictionary<string, IEnumerable<string>> _headers;

        public Request(string method, Url url, Stream body, IDictionary<string, IEnumerable<string>> headers, string ip)
        {
            _headers = new Dictionary<string, IEnumerable<string>>(headers ?? new Dictionary<string, IEnumerable<string>>(), StringComparer.OrdinalIgnoreCase);

            Method = method;
            Url = url;
            UserHostAddress = ip;
            Headers = new RequestHeaders(_headers);
            Query = ParseUrlEncoded(url.Query);
            Form = new DynamicDictionary();
            Files = new List<HttpFile>();
            Cookies = ParseCookies(Headers["Cookie"]);

            // The body is copied so it stays seekable after the route has read it.
            var copy = new MemoryStream();
            if (body != null)
            {
                body.CopyTo(copy);
            }

            copy.Position = 0;
            Body = copy;

            ParseForm();
        }

        public string Method { get; private set; }

        public Url Url { get; private set; }

        public string Path
        {
            get { return Url.Path; }
        }

        public RequestHeaders Headers { get; private set; }

        public Stream Body { get; private set; }

        public dynamic Query { get; set; }

        public dynamic Form { get; set; }

        public IEnumerable<HttpFile> Files { get; private set; }

        public IDictionary<string, string> Cookies { get; private set; }

        public string UserHostAddress { get; private set; }

        internal static DynamicDictionary ParseUrlEncoded(string text)
        {
            var result = new DynamicDictionary();
            var values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

            if (!string.IsNullOrEmpty(text))
            {
                foreach (var pair in text.TrimStart('?').Split('&'))
                {
                    if (pair.Length == 0)
                    {
                        continue;
                    }

                    var index = pair.IndexOf('=');
                    var key = Decode(index < 0 ? pair : pair.Substring(0, index));
                    var value = index < 0 ? string.Empty : Decode(pair.Substring(index + 1));

                    List<string> list;
                    if (!values.TryGetValue(key, out list))
                    {
                        values[key] = list = new List<string>();
                    }

                    list.Add(value);
                }
            }

            // Repeated keys are joined with commas.
            foreach (var pair in values)
            {
                result[pair.Key] = string.Join(",", pair.Value);
            }

            return result;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private static IDictionary<string, string> ParseCookies(IEnumerable<string> headers)
        {
            var cookies = new Dictionary<string, string>();

            foreach (var header in headers)
            {
                foreach (var part in header.Split(';'))
                {
                    var index = part.IndexOf('=');
                    if (index <= 0)
                    {
                        continue;
                    }

                    cookies[part.Substring(0, index).Trim()] = Decode(part.Substring(index + 1).Trim());
                }
            }

            return cookies;
        }

        private void ParseForm()
        {
            var contentType = Headers.ContentType ?? string.Empty;

            if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                var text = new StreamReader(Body, Encoding.UTF8).ReadToEnd();
                Form = ParseUrlEncoded(text);
            }
            else if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                var boundary = GetParameter(contentType, "boundary");
                if (boundary != null)
                {
                    ParseMultipart(((MemoryStream)Body).ToArray(), boundary);
                }
            }

            Body.Position = 0;
        }

        private void ParseMultipart(byte[] data, string boundary)
        {
            var form = (DynamicDictionary)Form;
            var files = (List<HttpFile>)Files;
            var delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            var start = IndexOf(data, delimiter, 0);

            while (start >= 0)
            {
                var partStart = start + delimiter.Length;
                if (partStart + 1 < data.Length && data[partStart] == '-' && data[partStart + 1] == '-')
                {
                    break;
                }

                partStart += 2;
                var next = IndexOf(data, delimiter, partStart);
                if (next < 0)
                {
                    break;
                }

                // The part ends with the CRLF that stands before the next delimiter.
                var partEnd = next - 2;
                var headerEnd = IndexOf(data, Encoding.ASCII.GetBytes("\r\n\r\n"), partStart);
                if (headerEnd >= 0 && headerEnd < partEnd)
                {
                    var headers = Encoding.UTF8.GetString(data, partStart, headerEnd - partStart).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var disposition = headers.FirstOrDefault(h => h.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
                    var partType = headers.FirstOrDefault(h => h.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase));
                    var name = GetParameter(disposition, "name");
                    var fileName = GetParameter(disposition, "filename");
                    var contentStart = headerEnd + 4;
                    var length = Math.Max(0, partEnd - contentStart);

                    if (fileName != null)
                    {
                        var value = new MemoryStream(data, contentStart, length, false);
                        var type = partType == null ? string.Empty : partType.Substring(partType.IndexOf(':') + 1).Trim();
                        // The part's form field name is not kept on the file here; Nancy's
                        // HttpFile also carries it as Key.
                        files.Add(new HttpFile(type, fileName, value));
                    }
                    else if (name != null)
                    {
                        form[name] = Encoding.UTF8.GetString(data, contentStart, length);
                    }
                }

                start = next;
            }
        }

        private static string GetParameter(string header, string name)
        {
            foreach (var part in header.Split(';').Skip(1))
            {
                var index = part.IndexOf('=');
                if (index > 0 && string.Equals(part.Substring(0, index).Trim(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(index + 1).Trim().Trim('"');
                }
            }

            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (var i = from; i <= data.Length - pattern.Length; i++)
            {
                var j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }

                if (j == pattern.Length)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    public class Url
    {
        public string Scheme { get; set; }

        public string HostName { get; set; }

        public int? Port { get; set; }

        public string BasePath { get; set; }

        public string Path { get; set; }

        /// <summary>The query string without its leading "?".</summary>
        public string Query { get; set; }

        public string SiteBase
        {
            get { return Scheme + "://" + HostName + (Port.HasValue ? ":" + Port.Value.ToString(CultureInfo.InvariantCulture) : string.Empty); }
        }

        public override string ToString()
        {
            return SiteBase + BasePath + Path + (string.IsNullOrEmpty(Query) ? string.Empty : "?" + Query);
        }
    }

    public class RequestHeaders
    {
        private readonly IDictionary<string, IEnumerable<string>> _headers;

        public RequestHeaders(IDictionary<string, IEnumerable<string>> headers)
        {
            _headers = headers;
        }

        public IEnumerable<string> this[string name]
        {
            get
            {
                IEnumerable<string> values;
                return _headers.TryGetValue(name, out values) ? values : Enumerable.Empty<string>();
            }
        }

        public string ContentType
        {
            get { return this["Content-Type"].FirstOrDefault(); }
        }

        public IEnumerable<string> Accept
        {
            // The q weights are dropped and the types keep header order, so
            // "application/json;q=0.1, text/html" still lists JSON first; Nancy's Accept gives
            // each type with its quality, ordered by it.
            get { return this["Accept"].SelectMany(v => v.Split(',')).Select(v => v.Split(';')[0].Trim()); }
        }

        public IEnumerable<string> IfNoneMatch
        {
            get { return this["If-None-Match"].SelectMany(v => v.Split(',')).Select(v => v.Trim()); }
        }

        public DateTime? IfModifiedSince
        {
            get
            {
                DateTime date;
                var value = this["If-Modified-Since"].FirstOrDefault();
                return value != null && DateTime.TryParseExact(value, "R", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date)
                    ? date
                    : (DateTime?)null;
            }
        }
    }

    public class HttpFile
    {
        public HttpFile(string contentType, string name, Stream value)
        {
            ContentType = contentType;
            Name = name;
            Value = value;
        }

        public string ContentType { get; private set; }

        /// <summary>The file name the client sent.</summary>
        public string Name { get; private set; }

        public Stream Value { get; private set; }
    }
}
