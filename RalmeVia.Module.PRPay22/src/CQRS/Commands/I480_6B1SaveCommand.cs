/*
 * Puts an I480_6B1 form's ids into the session's id form, then stores and saves it in one step.
 * CompanyId is always converted. Id is converted only when it is non-empty, so a null or empty Id
 * reaches Store as it came.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class I480_6B1SaveCommand : ICommand
    {
        public I480_6B1 I480_6B1 { get; set; }
    }

    public class I480_6B1SaveCommandHandler : CommandHandler<I480_6B1SaveCommand>
    {
        readonly IDocumentSession _session;

        public I480_6B1SaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(I480_6B1SaveCommand command)
        {
            command.I480_6B1.CompanyId = _session.GetStringId<Company>(command.I480_6B1.CompanyId);
            if (!string.IsNullOrEmpty(command.I480_6B1.Id))
                command.I480_6B1.Id = _session.GetStringId<I480_6B1>(command.I480_6B1.Id);

            // Store followed by SaveChanges writes the form at once, whether it is new or replaces
            // an existing one.
            _session.Store(command.I480_6B1);
            _session.SaveChanges();
        }
    }
}
