/*
 * Holds a database name, a server and a list of clients. The two JsonIgnore properties are left
 * out of the stored document and exist only in memory.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using Raven.Imports.Newtonsoft.Json;

namespace RalmeVia.Server.Core.Data.Entities
{
    public class Replication : RavenEntity
    {
        public Replication()
        {
            Clients = new List<string>();
        }

        public string DBName { get; set; }

        public string Server { get; set; }

        public List<string> Clients { get; set; }

        [JsonIgnore]
        public string CurrentPort { get; set; }

        [JsonIgnore]
        public string CurrentHostname { get; set; }
    }
}
