/*
 * Converts a RestSharp response into a failed outcome whose message explains the failure. The
 * cases are a null response, a timeout, a connection aborted by the server, or else a generic
 * message followed by the underlying exception's message when there is one. Every path returns a
 * failure, whatever the response's status.
 */
using Ether.Outcomes;
using Ether.Outcomes.Builder;
using RestSharp;

namespace RalmeVia.Updater.Extensions
{
    public static class RestSharpRelatedExtensions
    {
        public static IOutcome<T> ToFailure<T>(this IRestResponse<T> response)
        {
            if (response == null)
            {
                return Outcomes.Failure<T>().WithMessage("Response returned null.");
            }

            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                return Outcomes.Failure<T>().WithMessage(
                    "Couldn't connect to the server. The server took too long to respond (the connection timed out).");
            }

            if (response.ResponseStatus == ResponseStatus.Aborted)
            {
                return Outcomes.Failure<T>().WithMessage(
                    "The connection to the server was closed by the server.");
            }

            IFailureOutcomeBuilder<T> builder = Outcomes.Failure<T>().WithMessage("An error ocurred while trying to contact the server.");
            if (response.ErrorException != null)
            {
                // Adds the exception text as a further message after the generic one.
                builder.WithMessage(response.ErrorException.Message);
            }

            return builder;
        }
    }
}
