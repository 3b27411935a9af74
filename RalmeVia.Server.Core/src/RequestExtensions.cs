using System;
using System.Net;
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

            IPAddress address;

            // Loopback is judged from the caller's address; an unparseable address counts as
            // remote.
            return IPAddress.TryParse(request.UserHostAddress, out address) && IPAddress.IsLoopback(address);
        }
    }
}
