/*
 * Deletes one IRS941X document by id directly against the database, bypassing the session.
 */
using RalmeVia.Data;
using FluentValidation.Results;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class IRS941XDeleteCommand : ICommand
    {
        public string Id { get; set; }
    }

    public class IRS941XDeleteCommandHandler : CommandHandler<IRS941XDeleteCommand>
    {
        private readonly IDocumentSession _session;

        public IRS941XDeleteCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS941XDeleteCommand command)
        {
            // The id is used exactly as given, with no GetStringId step. A null etag means the
            // delete skips the version check.
            _session.Advanced.DocumentStore.DatabaseCommands.Delete(command.Id, null);
        }
    }

}
