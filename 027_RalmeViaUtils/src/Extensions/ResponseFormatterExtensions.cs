using Nancy;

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
    }
}
