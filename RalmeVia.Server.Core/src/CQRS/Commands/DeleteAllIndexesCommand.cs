/*
 * Deletes the indexes of the given store but keeps any whose name starts with "Raven", so built-in
 * indexes such as Raven/DocumentsByEntityName survive.
 */
using System;
using RalmeVia.Server.Core.Data.Entities;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Server.Core.CQRS.Commands
{
    public class DeleteAllIndexesCommand : ICommand
    {
        public IDocumentStore DocumentStore { get; set; }
    }

    public class DeleteAllIndexesCommandHandler : CommandHandler<DeleteAllIndexesCommand>
    {
        public override void Handle(DeleteAllIndexesCommand command)
        {
            var documentStore = command.DocumentStore;
            // Only the first 128 index names are fetched, starting at position 0.
            foreach (var index in documentStore.DatabaseCommands.GetIndexNames(0, 128))
                if (!index.StartsWith("Raven"))
                    documentStore.DatabaseCommands.DeleteIndex(index);
        }
    }
}
