/*
 * Deletes one document by its id straight through the store's DatabaseCommands, outside the
 * session's unit of work.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class IRS943XDeleteCommand : ICommand
    {
        public string Id { get; set; }
    }

    public class IRS943XDeleteCommandHandler : CommandHandler<IRS943XDeleteCommand>
    {
        private readonly IDocumentSession _session;

        public IRS943XDeleteCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS943XDeleteCommand command)
        {
            // The delete runs at once and needs no SaveChanges. The null etag skips the optimistic
            // concurrency check, and Id is used exactly as sent, without GetStringId.
            _session.Advanced.DocumentStore.DatabaseCommands.Delete(command.Id, null);
        }
    }
}
