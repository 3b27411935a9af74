using System;
using Nancy;

namespace RalmeVia.Server.Core
{
    public static class RequestExtensions
    {
        public static bool IsLocal(this Request request)
        {
            if (String.IsNullOrEmpty(request.UserHostAddress) || String.IsNullOrEmpty(request.Url.ToString()))
            {
                return false;
            }

            Uri uri;

            // Loopback is judged from the requested URL's host; an unparseable URL counts as
            // remote.
            return Uri.TryCreate(request.Url.ToString(), UriKind.Absolute, out uri) && uri.IsLoopback;
        }
    }
}
