/*
 * Carries a replication server's network address and its port as plain settable values.
 */
namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    public class ReplicationServerModel
    {
        public string IPAddress { get; set; }
        public int Port { get; set; }
    }
}
