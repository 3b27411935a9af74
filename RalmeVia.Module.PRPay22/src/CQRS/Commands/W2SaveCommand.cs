/*
 * Saves a W-2 form after converting its company id and turning a blank or whitespace Id into null,
 * so the session assigns a new id. Unlike the W-2c save, it patches no other document.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class W2SaveCommand : ICommand
    {
        public W2 W2 { get; set; }
    }

    public class W2SaveCommandHandler : CommandHandler<W2SaveCommand>
    {
        readonly IDocumentSession _session;

        public W2SaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2SaveCommand command)
        {
            command.W2.CompanyId = _session.GetStringId<Company>(command.W2.CompanyId);

            if (string.IsNullOrWhiteSpace(command.W2.Id))
                command.W2.Id = null;

            _session.Store(command.W2);
            _session.SaveChanges();
        }
    }
}
