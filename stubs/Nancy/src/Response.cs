// Stand-in for Nancy 1.x (no registry serves it): responses, the module's response formatter
// (AsJson, AsText) and the response extensions the callers chain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Nancy.Cookies;
using Nancy.Json;

namespace Nancy
{
    public class Response
    {
        public Response()
        {
            StatusCode = HttpStatusCode.OK;
            ContentType = "text/html";
            Contents = stream => { };
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Cookies = new List<INancyCookie>();
        }

        public HttpStatusCode StatusCode { get; set; }

        public string ContentType { get; set; }

        public Action<Stream> Contents { get; set; }

        public IDictionary<string, string> Headers { get; set; }

        public IList<INancyCookie> Cookies { get; private set; }

        public Response AddCookie(INancyCookie nancyCookie)
        {
            Cookies.Add(nancyCookie);
            return this;
        }

        public Response AddCookie(string name, string value)
        {
            return AddCookie(new NancyCookie(name, value));
        }

        public static implicit operator Response(HttpStatusCode statusCode)
        {
            return new Response { StatusCode = statusCode };
        }

        public static implicit operator Response(string contents)
        {
            return new Response { Contents = Text(contents) };
        }

        internal static Action<Stream> Text(string contents)
        {
            return stream =>
            {
                var bytes = Encoding.UTF8.GetBytes(contents ?? string.Empty);
                stream.Write(bytes, 0, bytes.Length);
            };
        }
    }

    public interface IResponseFormatter
    {
        NancyContext Context { get; }
    }

    internal class DefaultResponseFormatter : IResponseFormatter
    {
        private readonly Func<NancyContext> _context;

        public DefaultResponseFormatter(Func<NancyContext> context)
        {
            _context = context;
        }

        public NancyContext Context
        {
            get { return _context(); }
        }
    }

    public static class FormatterExtensions
    {
        /// <summary>
        /// The formatter argument is ignored: the model always goes through JsonSettings.Serialize,
        /// whereas Nancy's AsJson picks a JSON serializer from the formatter's serializers.
        /// </summary>
        public static Response AsJson<TModel>(this IResponseFormatter formatter, TModel model, HttpStatusCode statusCode = HttpStatusCode.OK)
        {
            return new Response
            {
                StatusCode = statusCode,
                ContentType = "application/json; charset=utf-8",
                Contents = Response.Text(JsonSettings.Serialize(model))
            };
        }

        public static Response AsText(this IResponseFormatter formatter, string contents)
        {
            return new Response
            {
                ContentType = "text/plain; charset=utf-8",
                Contents = Response.Text(contents)
            };
        }
    }

    public static class ResponseExtensions
    {
        public static Response WithHeader(this Response response, string header, string value)
        {
            response.Headers[header] = value;
            return response;
        }

        public static Response WithCookie(this Response response, INancyCookie cookie)
        {
            return response.AddCookie(cookie);
        }

        public static Response AsAttachment(this Response response, string fileName)
        {
            return response.WithHeader("Content-Disposition", "attachment; filename=" + fileName);
        }
    }
}
