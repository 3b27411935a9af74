/*
 * The outcome of ReplicationConfig.Get: Response is set only when Success is true, and
 * ErrorMessage only when it is false.
 */
using System;

namespace RalmeVia.Utils.Replication
{
    public class ReplicationGetConfigResult
    {
        public Boolean Success { get; set; }
        public ReplicationData Response { get; set; }
        public string ErrorMessage { get; set; }

    }
}
