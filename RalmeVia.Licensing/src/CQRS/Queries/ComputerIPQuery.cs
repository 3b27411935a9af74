using System.Linq;
using System.Net;
using System.Net.Sockets;
using RalmeVia.Licensing.Data.Entities;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;
using simplyCQRS.Query;

namespace RalmeVia.Licensing.CQRS.Queries
{
    public class ComputerIPQuery : IQuery
    {
    }

    public class ComputerIPQueryHandler : QueryHandler<ComputerIPQuery, string>
    {
        public override string Handle(ComputerIPQuery query)
        {
            try
            {
                // This is the first IPv4 address of this host, or null when the host has none.
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList.Where(l => l.AddressFamily == AddressFamily.InterNetwork).Select(l => l.ToString()).FirstOrDefault();
            }
            catch (System.Exception)
            {
                // A lookup failure falls back to loopback, so DNS errors never reach the caller.
                return "127.0.0.1";
            }
        }
    }
}
