/*
 * The replication configuration returned by ReplicationConfig.Get: the database name, the server
 * and a list of client strings.
 */
using System.Collections.Generic;

namespace RalmeVia.Utils.Replication
{
    public class ReplicationData
    {
        public string DBName { get; set; }
        public string Server { get; set; }
        public List<string> Clients { get; set; }
    }
}
