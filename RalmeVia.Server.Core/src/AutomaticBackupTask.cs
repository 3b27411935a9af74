/*
 * Runs a backup pass over every loaded module with a non-empty name. For each one it looks up the
 * module's Backup record and skips the module if its cutoff date has passed. Otherwise, once at
 * least a day has passed since the last automatic backup, it exports the module's database through
 * a saga into a timestamped file. The constructor builds a document store and container, and Do
 * installs that container as the Bus service locator for the pass, so the Bus queries, sagas and
 * commands inside it resolve their sessions from that store. After each file is written, the
 * record's timestamp is saved and old files are pruned.
 */
using System;
using System.IO;
using System.Linq;
using NLog;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Server.Core.CQRS.Commands;
using RalmeVia.Server.Core.CQRS.Queries;
using RalmeVia.Server.Core.CQRS.Sagas;
using RalmeVia.Server.Core.Data.Entities;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;
using simplyCQRS.ServiceLocators.Nancy.TinyIoC;
using TinyIoC = Nancy.TinyIoc.TinyIoCContainer;

namespace RalmeVia.Server.Core
{
    public class AutomaticBackupTask
    {
        #region Static
        private static readonly Logger _nlog = LogManager.GetLogger("Server");
        #endregion

        /// <summary>
        /// Upper bound on backup files kept per application; RecycleBackups deletes the oldest
        /// files beyond it.
        /// </summary>
        private const int MaxBackupCount = 180;

        private DocumentStore _store;
        private TinyIoC _container;

        public AutomaticBackupTask()
        {
            _container = new TinyIoC();
            // The store points at the Db database, not at the module databases, which are only
            // named to the saga. Backup records are therefore read and saved in this one database.
            _store = new DocumentStore { ConnectionStringName = "Raven", DefaultDatabase = new Db().Database };
            _store.Initialize();

            _container.Register<IDocumentStore>(_store);
            // Sessions are opened from the registered store by this factory when resolved, rather
            // than being registered as a single instance.
            _container.Register<IDocumentSession>((c, p) => c.Resolve<IDocumentStore>().OpenSession());
        }

        public void Do()
        {
            Bus.SetServiceLocator(new NancyTinyIoCServiceLocator(_container));

            foreach (var config in Config.LoadedModules)
            {
                if (!string.IsNullOrEmpty(config.Name))
                {
                    _nlog.Info("Starting automatic backup task for " + config.Name);
                    // A missing record is replaced by a fresh one with no LastAutomaticBackup,
                    // which forces a backup below.
                    var backup = Bus.Query<Backup>(new BackupByApplicationQuery { Application = config.Name }) ?? new Backup { Application = config.Name };

                    // Backups stop after June 1 of the year following SuiteYear: for suite year N
                    // the cutoff is June 1 of N+1.
                    var cutOffDate = new DateTime(config.SuiteYear + 1, 6, 1);
                    if (DateTime.Now > cutOffDate)
                    {
                        _nlog.Info("The cutoff date of {0} has been surpassed. {1} will no longer be automatically backed up daily.", cutOffDate.ToString("d"), config.Name);
                        continue;
                    }

                    // Compares elapsed time, not calendar dates, so a backup taken at 23:00 is not
                    // repeated until 23:00 the next day or later.
                    if (backup.LastAutomaticBackup == null || (DateTime.Now - backup.LastAutomaticBackup.Value).TotalDays >= 1) // Create automatic backup daily.
                    {
                        CreateBackup(backup, config.Database);
                    }
                }
            }

            Bus.ReleaseServiceLocator();
        }

        private void CreateBackup(Backup backup, string database)
        {
            var saga = new BackupSmugglerSaga
            {
                Application = backup.Application,
                Database = database
            };

            var stream = Bus.Execute<Stream>(saga);
            var backupPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalmeVia", "Backups", database);
            if (!Directory.Exists(backupPath))
            {
                Directory.CreateDirectory(backupPath);
            }

            var now = DateTime.Now;
            // Month, day, hour and minute are zero-padded, so 9:05 on the 3rd of month 7 ends in
            // _07_03_09_05.backup. Two backups in the same minute get the same name, and
            // File.Create overwrites the earlier one.
            var filePath = Path.Combine(backupPath, string.Format("{0}_{1}_{2:D2}_{3:D2}_{4:D2}_{5:D2}.backup", saga.Application, now.Year, now.Month, now.Day, now.Hour, now.Minute));
            var file = File.Create(filePath);
            // Rewinds so the copy starts at the beginning, whatever position the saga left the
            // stream at.
            stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(file);
            file.Close();

            // Stamped only after the file is written, so an exception above leaves the old
            // timestamp and the next pass retries.
            backup.LastAutomaticBackup = DateTime.Now;
            Bus.Send(new BackupUpdateCommand { Backup = backup, SaveChanges = true });

            // Pruning runs after the record is saved, and its failures are logged and swallowed,
            // so they never undo the recorded backup.
            RecycleBackups(backupPath, backup.Application);
        }

        private static void RecycleBackups(string backupPath, string application)
        {
            try
            {
                // Matches every file whose name starts with the application name.
                var files = Directory.GetFiles(backupPath, string.Format("{0}*", application)).ToList();
                if (files.Count <= MaxBackupCount)
                {
                    return;
                }

                _nlog.Info("Attempting to delete {0} old backups. The max amount of backups held is {1}.", files.Count - MaxBackupCount, MaxBackupCount);

                // Sorts newest first by creation time and skips the kept ones, so with 183
                // matching files the three oldest are deleted.
                foreach (var fi in files.Select(f => new FileInfo(f)).OrderByDescending(fi => fi.CreationTime).Skip(MaxBackupCount))
                {
                    _nlog.Info("Deleting {0}", fi.FullName);
                    File.Delete(fi.FullName);
                }
            }
            catch (Exception e)
            {
	            _nlog.Error(string.Format("An exception was thrown while attempting to Recycle backups.{0}{1}{0}{2}{0}{3}", Environment.NewLine, e.GetType().Name, e.Message, e.StackTrace));
            }
        }
    }
}
