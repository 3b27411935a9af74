// Stand-in for Nancy 1.x (no registry serves it): status code handlers, the error trace, the
// diagnostics hook and the HTTP helpers the callers use.
using System.Net;
using Nancy.Bootstrapper;

namespace Nancy.ErrorHandling
{
    /// <summary>Found by scanning; the first that handles a response's status code may replace it.</summary>
    public interface IStatusCodeHandler
    {
        bool HandlesStatusCode(HttpStatusCode statusCode, NancyContext context);

        void Handle(HttpStatusCode statusCode, NancyContext context);
    }
}

namespace Nancy.Extensions
{
    public static class ContextExtensions
    {
        /// <summary>The text of the exception that failed the request, or "None".</summary>
        public static string GetExceptionDetails(this NancyContext context)
        {
            object trace;
            return context.Items.TryGetValue("ERROR_TRACE", out trace) ? (string)trace : "None";
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>The items in order, keeping the first of each key.</summary>
        public static System.Collections.Generic.IEnumerable<TSource> DistinctBy<TSource, TKey>(this System.Collections.Generic.IEnumerable<TSource> source, System.Func<TSource, TKey> keySelector)
        {
            var seen = new System.Collections.Generic.HashSet<TKey>();
            foreach (var item in source)
                if (seen.Add(keySelector(item)))
                    yield return item;
        }
    }
}

namespace Nancy.Diagnostics
{
    public static class DiagnosticsHook
    {
        /// <summary>This stand-in has no diagnostics pages, so there is nothing to turn off.</summary>
        public static void Disable(IPipelines pipelines)
        {
        }
    }
}

namespace Nancy.Helpers
{
    public static class HttpUtility
    {
        public static string UrlDecode(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        public static string HtmlEncode(string s)
        {
            return WebUtility.HtmlEncode(s);
        }
    }
}
