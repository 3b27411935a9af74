/*
 * The JSON body that ReplicationConfig.Remove sends with its DELETE request.
 */
namespace RalmeVia.Utils.Replication
{
    public class ReplicationDeleteModel
    {
        public string RavenDBServer { get; set; }
        public string DBName { get; set; }
    }
}
