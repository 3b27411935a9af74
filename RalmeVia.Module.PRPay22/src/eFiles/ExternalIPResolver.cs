using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The IP address an e-filed return declares it was filed from: this machine's first IPv4
    /// address that is not the loopback one (the loopback address when it has no other).
    /// </summary>
    public static class ExternalIPResolver
    {
        public static string GetExternalIP()
        {
            var address = Dns.GetHostAddresses(Dns.GetHostName())
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
            return (address ?? IPAddress.Loopback).ToString();
        }
    }
}
