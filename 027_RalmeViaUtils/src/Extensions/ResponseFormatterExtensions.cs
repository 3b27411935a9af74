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
        /// A 400 whose body is a JSON array of the validation's error messages, in property order.
        /// (Generic so that a null message still calls the overload above.)
        /// </summary>
        public static Response BadRequestAsJson<TValidation>(this IResponseFormatter formatter, TValidation validationResult) where TValidation : ModelValidationResult
        {
            return formatter.AsJson(validationResult.Errors.SelectMany(e => e.Value).ToArray(), HttpStatusCode.BadRequest);
        }
    }
}
