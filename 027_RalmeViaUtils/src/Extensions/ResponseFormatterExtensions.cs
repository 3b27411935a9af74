using System.Linq;
using Nancy;
using Nancy.Validation;

namespace RalmeVia.Utils.Extensions
{
    public static class ResponseFormatterExtensions
    {
        /// <summary>
        /// A 400 whose body is a JSON array holding the message, e.g. ["No data."]; the callers of
        /// another server read it back as an array and take its first item.
        /// </summary>
        public static Response BadRequestAsJson(this IResponseFormatter formatter, string message)
        {
            return formatter.AsJson(new[] { message }, HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// A 400 whose body is the JSON array of the failed validation's messages, in the same
        /// shape as above. Generic, so that a null message still takes the overload above.
        /// </summary>
        public static Response BadRequestAsJson<T>(this IResponseFormatter formatter, T result) where T : ModelValidationResult
        {
            return formatter.AsJson(result.Errors.SelectMany(e => e.Value).ToArray(), HttpStatusCode.BadRequest);
        }
    }
}
