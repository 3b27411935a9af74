/*
 * Produces backup streams of an application's database and keeps its Backup history current.
 * BackupSaga asks the session for a backup folder and zips it into a stream. BackupSmugglerSaga
 * first copies the Audits collection into the target database and then exports it. Both then
 * record the time through BackupUpdateBackupDateSaga, whose handler, like the restore-date one,
 * loads the Backup via BackupByApplicationQuery, creates it when missing, appends the current time
 * and sends a BackupUpdateCommand.
 */
using System;
using System.IO;
using RalmeVia.Data;
using RalmeVia.Server.Core.CQRS.Queries;
using RalmeVia.Server.Core.Data.Entities;
using RalmeVia.Server.Core.Models;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;
using simplyCQRS.Command;
using simplyCQRS.Query;
using simplyCQRS.Saga;

namespace RalmeVia.Server.Core.CQRS.Sagas
{
    public class BackupSaga : ISaga
    {
        public string Application { get; set; }

        public string Database { get; set; }

        public string FileName
        {
            // The name is built from the local clock with no zero padding, so application "App" at
            // hour 9, minute 5 ends in "App_…_9.5.backup".
            get { return string.Format("{0}_{1}.{2}.{3}_{4}.{5}.backup", Application, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute); }
        }
    }

    public class BackupSagaHandler : SagaHandler<BackupSaga, Stream>
    {
        private readonly IDocumentSession _session;

        public BackupSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Stream Handle(BackupSaga saga)
        {
            // The folder from the session's backup call is zipped in memory, so the result is a
            // MemoryStream positioned at its start.
            var result = Bus.Execute<Stream>(new ZipFolderSaga { Folder = _session.Backup(saga.Database, saga.FileName) });

            // The backup date is recorded only after the zip is built, so if zipping throws, no
            // date is added.
            Bus.Execute(new BackupUpdateBackupDateSaga() { Application = saga.Application });

            return result;
        }
    }

    public class BackupSmugglerSaga : ISaga
    {
        public string Application { get; set; }

        public string Database { get; set; }

        public string FileName
        {
            get { return string.Format("{0}_{1}.{2}.{3}_{4}.{5}.backup", Application, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute); }
        }
    }

    public class BackupSmugglerSagaHandler : SagaHandler<BackupSmugglerSaga, Stream>
    {
        private readonly IDocumentSession _session;

        public BackupSmugglerSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Stream Handle(BackupSmugglerSaga saga)
        {
            var audits = _session.GetDocumentCollection<Audit>("Audits");
            // The audits read through the current session are written into saga.Database through a
            // separate store opened on the "Raven" connection string, before that database is
            // exported.
            if (audits != null && audits.Count > 0)
            {
                //Store audits into thew new database
                using (var documentStore = new DocumentStore { ConnectionStringName = "Raven", DefaultDatabase = saga.Database }.Initialize())
                using (var session = documentStore.OpenSession())
                {
                    foreach (var audit in audits)
                        session.Store(audit);

                    session.SaveChanges();
                }
            }

            var result = _session.BackupSmuggler(saga.Database, saga.FileName);

            Bus.Execute(new BackupUpdateBackupDateSaga() { Application = saga.Application });

            return result;
        }
    }

    public class BackupUpdateBackupDateSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class BackupUpdateRestoreDateSaga : ISaga
    {
        public string Application { get; set; }
    }

    public class BackupUpdateBackupDateSagaHandler : SagaHandler<BackupUpdateBackupDateSaga>
    {
        public override void Handle(BackupUpdateBackupDateSaga saga)
        {
            // A missing history document is replaced by a new one whose lists the constructor has
            // already created, so Add does not hit a null list.
            var backup = Bus.Query<Backup>(new BackupByApplicationQuery() { Application = saga.Application }) ?? new Backup { Application = saga.Application };
            backup.Backups.Add(DateTime.Now);

            Bus.Send(new Commands.BackupUpdateCommand() { Backup = backup });
        }
    }

    public class BackupUpdateRestoreDateSagaHandler : SagaHandler<BackupUpdateRestoreDateSaga>
    {
        public override void Handle(BackupUpdateRestoreDateSaga saga)
        {
            var backup = Bus.Query<Backup>(new BackupByApplicationQuery() { Application = saga.Application }) ?? new Backup { Application = saga.Application };
            backup.Restores.Add(DateTime.Now);

            Bus.Send(new Commands.BackupUpdateCommand { Backup = backup });
        }
    }
}
