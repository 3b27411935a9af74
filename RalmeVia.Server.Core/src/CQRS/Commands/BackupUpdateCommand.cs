/*
 * Stores a Backup document through the injected session, and saves it only when the command asks
 * for that.
 */
using RalmeVia.Server.Core.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Server.Core.CQRS.Commands
{
    public class BackupUpdateCommand : ICommand
    {
        public bool SaveChanges { get; set; }

        public Backup Backup { get; set; }
    }

    public class BackupUpdateCommandHandler : CommandHandler<BackupUpdateCommand>
    {
        private readonly IDocumentSession _session;

        public BackupUpdateCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(BackupUpdateCommand command)
        {
            _session.Store(command.Backup);
            // When the flag is false, as the date-recording sagas leave it, the document is only
            // registered with the session and is written when that session is saved later.
            if (command.SaveChanges)
                _session.SaveChanges();
        }
    }
}
