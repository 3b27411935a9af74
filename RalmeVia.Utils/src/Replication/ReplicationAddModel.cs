/*
 * The body that ReplicationConfig.Add posts as JSON, after rewriting "localhost" in RavenDBServer.
 */
namespace RalmeVia.Utils.Replication
{
    public class ReplicationAddModel
    {
        public string RavenDBServer { get; set; }
        public string DBName { get; set; }
        public string IPAddress { get; set; }
        public int Port { get; set; }

    }
}
