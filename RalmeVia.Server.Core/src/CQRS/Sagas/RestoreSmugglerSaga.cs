/*
 * Replaces an application's database with the contents of an uploaded export, and rolls back on
 * failure. The handler waits for indexes, takes a safety export of the current data through
 * BackupSmugglerSaga, and deletes all documents. It then imports the new stream and calls
 * DeleteUnusedIndexes with the configuration type. If the import fails, it deletes again and
 * re-imports the safety export; if that also fails, it writes the export to a file. In every case
 * it then recreates indexes, records the restore date, waits for indexing, and either audits
 * success or rethrows the import error.
 */
using System;
using System.IO;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Server.Core.CQRS.Commands;
using Raven.Client.Indexes;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Server.Core.CQRS.Sagas
{
    public class RestoreSmugglerSaga : ISaga
    {
        public string Application { get; set; }

        public Stream File { get; set; }

        public string Filename { get; set; }
    }

    public class RestoreSmugglerSagaHandler : SagaHandler<RestoreSmugglerSaga>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;
        private readonly ILogger _log;

        public RestoreSmugglerSagaHandler(DocumentStoreCollection documentStoreCollection, ILogger log)
        {
            _documentStoreCollection = documentStoreCollection;
            _log = log;
        }

        public override void Handle(RestoreSmugglerSaga saga)
        {
            // The application name is the lookup key into the store collection, and the Store and
            // Config found here drive every later step.
            var documentStore = _documentStoreCollection.GetDocumentStoreConfigByPath(saga.Application);
            Exception ex = null;

            _log.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes");
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = documentStore.Store });

            _log.Info("UI_DataMgmt_Restore_Message_BackingCurrent");
            //Backup current database into a stream
            var currentBackup = Bus.Execute<Stream>(new BackupSmugglerSaga() { Application = saga.Application, Database = documentStore.Config.Database });

            _log.Info("UI_DataMgmt_Restore_Message_RemovingOldData");
            //Delete all the documents of the database
            Bus.Send(new DeleteAllDocumentsCommand() { DocumentStore = documentStore.Store });

            _log.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes");
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = documentStore.Store });

            var session = documentStore.Store.OpenSession();
            try
            {
                _log.Info("UI_DataMgmt_Restore_Message_RestoreDatabase");
                session.RestoreSmuggler(documentStore.Config.Database, saga.File);
                // Runs only when the import did not throw, since an exception jumps straight to
                // the catch blocks.
                documentStore.Store.DeleteUnusedIndexes(documentStore.Config.GetType());
            }
            catch (AggregateException aggregateException)
            {
                _log.Exception(aggregateException);
                // Aggregate failures are flattened and kept to be rethrown at the end, after the
                // rollback and index recreation.
                ex = aggregateException.Flatten();
            }
            catch (Exception exception)
            {
                _log.Exception(exception);
                ex = exception;
            }
            finally
            {
                session.Dispose();
            }

            //Restore old database
            if (ex != null)
            {
                session = documentStore.Store.OpenSession();
                try
                {
                    // Rewound so that the rollback import reads the safety export from its first
                    // byte.
                    currentBackup.Seek(0, SeekOrigin.Begin);

                    _log.Info("UI_DataMgmt_Restore_Message_RestoreOldData");
                    // Documents from the failed import are deleted first, so the rollback starts
                    // from an empty database.
                    Bus.Send(new DeleteAllDocumentsCommand { DocumentStore = documentStore.Store });
                    session.RestoreSmuggler(documentStore.Config.Database, currentBackup);
                }
                catch (Exception rollbackException)
                {
                    _log.Info("UI_DataMgmt_Restore_Message_ErrorRestoreOldData");

                    // The export is written under a timestamped name in the current user's desktop
                    // folder, so the original data is kept outside the database.
                    var outputPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "PRPay_BackupOriginalData_" + DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".backup");
                    using (var fs = File.Create(outputPath))
                    {
                        currentBackup.Seek(0, SeekOrigin.Begin);
                        currentBackup.CopyTo(fs);
                    }

                    _log.Info("UI_DataMgmt_Restore_Message_BackupSavedToFile");

                    // Write the exception in the log
                    _log.Info(rollbackException.ToString(), Logging.HubType.LogServerAndFileAndConsole);
                }
                finally
                {
                    session.Dispose();
                }
            }

            _log.Info("UI_DataMgmt_Restore_Message_RecreatingIndexes");
            // Runs after success and after rollback alike, creating every index defined in the
            // assembly of the configuration type.
            IndexCreation.CreateIndexes(documentStore.Config.GetType().Assembly, documentStore.Store);

            _log.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes");
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = documentStore.Store });

            //Update the restore date
            _log.Info("UI_DataMgmt_Restore_Message_RecordLastDate");
            Bus.Execute(new BackupUpdateRestoreDateSaga() { Application = saga.Application });

            //Wait for all indexes to apply their result
            _log.Info("UI_DataMgmt_Restore_Message_WaitingForIndexes");
            Bus.Execute(new WaitForNonStaleIndexesSaga() { DocumentStore = documentStore.Store });

            //Dispose backupfile
            currentBackup.Dispose();

            // On success, an audit naming the uploaded file is sent. On failure, the saved import
            // error is rethrown only after the rollback and index work, so the caller still sees
            // it.
            if (ex == null)
                Bus.Send(new AuditCommand() { Application = saga.Application, Message = string.Format("Restore of file {0} completed.", saga.Filename) });
            else
                //Restore of the new data failed
                throw ex;
        }
    }
}
