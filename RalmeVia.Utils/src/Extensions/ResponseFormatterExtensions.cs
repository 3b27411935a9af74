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
        /// A 400 whose body is a JSON array of every error message of a validation result. Typed
        /// object so that a null argument still picks the message overload.
        /// </summary>
        public static Response BadRequestAsJson(this IResponseFormatter formatter, object validationResult)
        {
            var result = (ModelValidationResult)validationResult;
            return formatter.AsJson(result.Errors.SelectMany(e => e.Value).ToArray(), HttpStatusCode.BadRequest);
        }
    }
}
