using System;
using System.Globalization;
using System.Linq;
using Nancy;
using Nancy.Responses;
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Modules
{
    public static class NancyModuleExtentions
    {
        /// <summary>
        /// Adds an AfterPipeline hook to the module to establish a cached response.  Responses must be cached with
        /// Last-Modified and ETag headers to be evaluated for caching.
        /// </summary>
        /// <param name="nancyModule"></param>
        public static void RegisterCacheCheck(this NancyModule nancyModule)
        {
            // Added at the end so it sees the headers already set on the response.
            nancyModule.After.AddItemToEndOfPipeline(CheckForCached);
        }

        /// <summary>
        /// Provides caching logic to check a request against If-Modified-Since and If-None-Match request headers.
        /// </summary>
        /// <param name="context"></param>
        private static void CheckForCached(NancyContext context)
        {
            // Works on headers alone; if a handler sets neither, the response is left unchanged.
            var response = context.Response.Headers;
            var request = context.Request.Headers;

            string eTagResponse;

            // Check for a cached ETag response and match with the clients IfNoneMatch headers
            if (response.TryGetValue("ETag", out eTagResponse) && request.IfNoneMatch.Contains(eTagResponse))
            {
                context.Response = HttpStatusCode.NotModified;
                return;
            }

            string lastModifiedResponse;
            // Check for a cached Last-Modified response
            if (!response.TryGetValue("Last-Modified", out lastModifiedResponse))
            {
                return;
            }

            // Parse date-time and match with client If-Modified-Since request header
            var lastModifiedResponseDateTime = DateTime.ParseExact(lastModifiedResponse,"R",Config.EnglishCulture,DateTimeStyles.None);
            // If the request sent no If-Modified-Since, the comparison with null is false, so the
            // full response is kept.
            if (lastModifiedResponseDateTime <= request.IfModifiedSince)
            {
                // Replaces the whole response, body included.
                context.Response = HttpStatusCode.NotModified;
            }
        }
    }
}
