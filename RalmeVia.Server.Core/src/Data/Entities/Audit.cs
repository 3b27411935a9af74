/*
 * Holds one audit record, filled by AuditCommandHandler and copied into the exported database by
 * BackupSmugglerSaga.
 */
using RalmeVia.Data;

namespace RalmeVia.Server.Core.Data.Entities
{
    public class Audit : RavenEntity
    {
        public string Message { get; set; }

        public string Application { get; set; }

        public string User { get; set; }

        public string Computer { get; set; }
    }
}
