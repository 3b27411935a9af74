/*
 * Deletes every document matched by the index named "CodesCFSEIndex", using an empty index query.
 * The call blocks until the server-side delete operation has finished.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CodesCFSEDeleteAllCommand : ICommand
    {

    }

    public class CodesCFSEDeleteAllCommandHandler : CommandHandler<CodesCFSEDeleteAllCommand>
    {
        private readonly IDocumentSession _session;

        public CodesCFSEDeleteAllCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CodesCFSEDeleteAllCommand command)
        {
            // The index name is built from the type name, so renaming CodesCFSE changes which
            // index is targeted.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(typeof(CodesCFSE).Name + "Index", new IndexQuery {}).WaitForCompletion();
        }

    }
}
