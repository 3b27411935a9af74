/*
 * Stores a server preference document with a single integer setting.
 */
using RalmeVia.Data;


namespace RalmeVia.Server.Core.Data.Entities
{
    public class ServerPreference : RavenEntity
    {
        public int UpdateEvery { get; set; }
    }
}
