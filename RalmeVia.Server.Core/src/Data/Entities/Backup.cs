/*
 * Keeps per-application history of backup and restore times. The constructor creates both lists so
 * the date sagas can append without a null check.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Data;

namespace RalmeVia.Server.Core.Data.Entities
{
    public class Backup : RavenEntity
    {
        public string Application { get; set; }

        public List<DateTime> Backups { get; set; }

        public List<DateTime> Restores { get; set; }

        public DateTime LastRejectedBackup { get; set; }

        public DateTime? LastAutomaticBackup { get; set; }

        public Backup()
        {
            Backups = new List<DateTime>();
            Restores = new List<DateTime>();
        }
    }
}
