/*
 * Removes every document in the given store's database by running a delete over the built-in
 * Raven/DocumentsByEntityName index with an unfiltered query, and blocks until the server
 * finishes.
 */
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Server.Core.CQRS.Commands
{
    public class DeleteAllDocumentsCommand : ICommand
    {
        public IDocumentStore DocumentStore { get; set; }
    }

    public class DeleteAllDocumentsCommandHandler : CommandHandler<DeleteAllDocumentsCommand>
    {
        public override void Handle(DeleteAllDocumentsCommand command)
        {
            command.DocumentStore.DatabaseCommands.DeleteByIndex("Raven/DocumentsByEntityName", new IndexQuery(), true).WaitForCompletion();
        }
    }
}
