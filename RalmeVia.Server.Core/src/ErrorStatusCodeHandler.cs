/*
 * Turns Nancy's 404 and 500 responses into a small HTML error page. HandlesStatusCode picks those
 * two codes. Handle then takes the exception details Nancy put on the context and strips the
 * aggregate-exception wrapper text from them. Finally it swaps in a new response whose page shows
 * either a fixed not-found sentence or the HTML-encoded details.
 */
using System;
using Nancy;
using Nancy.Extensions;
using System.IO;
using System.Text;
using Nancy.ErrorHandling;
using Nancy.Helpers;

namespace RalmeVia.Server.Core
{
    public class ErrorStatusCodeHandler : IStatusCodeHandler
    {
        public bool HandlesStatusCode(HttpStatusCode statusCode, NancyContext context)
        {
            return statusCode == HttpStatusCode.NotFound || statusCode == HttpStatusCode.InternalServerError;
        }

        public void Handle(HttpStatusCode statusCode, NancyContext context)
        {
            var errorDetails = context.GetExceptionDetails();
            var errorMessage = new StringBuilder(errorDetails);

            // Refine js error messages
            errorMessage.Replace("Oh noes!", "Details")
                        .Replace("System.AggregateException: One or more errors occurred. ---> ", string.Empty)
                        .Replace("   --- End of inner exception stack trace ---\r\n", string.Empty)
                        .Replace("---> ", "--->\r\n   ");

            // A 500 raised while the current response already holds 404 is still reported as 404.
            // For example, statusCode 500 with Response.StatusCode 404 yields 404 and the fixed
            // sentence instead of the details.
            var finalStatusCode = statusCode == HttpStatusCode.NotFound || context.Response.StatusCode == HttpStatusCode.NotFound ? HttpStatusCode.NotFound : statusCode;
            context.Response = new Response
            {
                StatusCode = finalStatusCode,
                ContentType = "text/html",
                Contents = stream =>
                    {
                        // AutoFlush makes each Write reach the response stream without disposing
                        // the writer, since disposing it would also close that stream.
                        var writer = new StreamWriter(stream) { AutoFlush = true };
                        // The details are HTML-encoded so markup characters in exception text show
                        // as plain text.
                        writer.Write($@" <html><body style=""margin: 3%; font-family: sans-serif;"">
                                                NorraRa Suite Server has encountered an error. The error message returned was:<br> 
                                                <pre class=""bkgError"" style=""margin-left: 3%"">{(finalStatusCode == HttpStatusCode.NotFound ? "The requested resource was not found." : HttpUtility.HtmlEncode(errorMessage.ToString()))}</pre>
                                            </body></html>");
                    }
            };
        }
    }
}
