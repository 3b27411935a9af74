// Stand-in for Nancy 1.x (no registry serves it): the status codes the callers name and the engine answers with.
namespace Nancy
{
    public enum HttpStatusCode
    {
        OK = 200,
        Accepted = 202,
        NonAuthoritativeInformation = 203,
        NotModified = 304,
        BadRequest = 400,
        Unauthorized = 401,
        NotFound = 404,
        InternalServerError = 500,
        NotImplemented = 501
    }
}
