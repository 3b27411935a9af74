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
        /// A 400 whose body is a JSON array of the validation's error messages, member by member.
        /// Generic so that a bare null still picks the message overload.
        /// </summary>
        public static Response BadRequestAsJson<TResult>(this IResponseFormatter formatter, TResult validationResult) where TResult : ModelValidationResult
        {
            return formatter.AsJson(validationResult.Errors.SelectMany(e => e.Value).ToArray(), HttpStatusCode.BadRequest);
        }
    }
}
