/*
 * Writes a batch of CodesCFSE documents in one RavenDB bulk insert. The insert runs against the
 * document store registered under the current module's name, not through a session, so no change
 * tracking or SaveChanges is involved.
 */
using System.Collections.Generic;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CodesCFSEBulkInsertCommand : ICommand
    {
        /// <summary>
        /// The list starts empty, so a command with no items runs the loop zero times instead of
        /// failing on null.
        /// </summary>
        public CodesCFSEBulkInsertCommand()
        {
            CodesCFSEs = new List<CodesCFSE>();
        }

        public IList<CodesCFSE> CodesCFSEs { get; set; }
    }

    public class CodesCFSEBulkInsertCommandHandler : CommandHandler<CodesCFSEBulkInsertCommand>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public CodesCFSEBulkInsertCommandHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override void Handle(CodesCFSEBulkInsertCommand command)
        {
            // Disposing the bulk insert at the end of the using block flushes any buffered
            // documents and ends the operation. A failure there surfaces when the block exits.
            using (var bulkInsert = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store.BulkInsert())
            {
                foreach (var codesCFSE in command.CodesCFSEs)
                {
                    bulkInsert.Store(codesCFSE);
                }
            }
        }

    }
}
