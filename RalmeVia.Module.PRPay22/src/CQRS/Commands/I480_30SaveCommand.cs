/*
 * Converts an I480_30 document's company id, and its own id when present, with GetStringId, and
 * registers the document with the session. It is persisted only when SaveChanges is later called
 * on that same session.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class I480_30SaveCommand : ICommand
    {
        public I480_30 I480_30 { get; set; }
    }

    public class I480_30SaveCommandHandler : CommandHandler<I480_30SaveCommand>
    {
        private readonly IDocumentSession _session;

        public I480_30SaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(I480_30SaveCommand command)
        {
            command.I480_30.CompanyId = _session.GetStringId<Company>(command.I480_30.CompanyId);

            if (!string.IsNullOrEmpty(command.I480_30.Id))
            {
                command.I480_30.Id = _session.GetStringId<I480_30>(command.I480_30.Id);
            }

            // Store alone writes nothing to the database, so callers that never save the session
            // lose this document.
            _session.Store(command.I480_30);
        }

    }
}
