/*
 * Saves an IRS940 document through the Raven session. Handle converts CompanyId, and the
 * document's own Id when one is given, to full string ids with GetStringId. It then stores the
 * document and commits at once with SaveChanges.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class IRS940SaveCommand : ICommand
    {
        public IRS940 IRS940 { get; set; }
    }

    public class IRS940SaveCommandHandler : CommandHandler<IRS940SaveCommand>
    {
        private IDocumentSession _session;

        public IRS940SaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS940SaveCommand command)
        {
            command.IRS940.CompanyId = _session.GetStringId<Company>(command.IRS940.CompanyId);

            // A null or empty Id goes to Store unchanged; only an Id that was already given is
            // converted.
            if (!string.IsNullOrEmpty(command.IRS940.Id))
            {
                command.IRS940.Id = _session.GetStringId<IRS940>(command.IRS940.Id);
            }

            _session.Store(command.IRS940);
            _session.SaveChanges();
        }
    }
}
