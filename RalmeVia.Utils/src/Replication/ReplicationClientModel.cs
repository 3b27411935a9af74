/*
 * Holds a RavenDB server address and a database name.
 */
namespace RalmeVia.Utils.Replication
{
    public class ReplicationClientModel
    {
        public string RavenDBServer { get; set; }
        public string DBName { get; set; }
    }
}
