/*
 * Saves one I480_7C1 form through the injected RavenDB session. The handler rewrites the form's
 * company id with GetStringId for Company, does the same for the form's own id when it has one,
 * then stores the form and commits.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    /// <summary>
    /// Stores the company's I480_7C1 form.
    /// </summary>
    public class I480_7C1SaveCommand : ICommand
    {
        public I480_7C1 I480_7C1 { get; set; }
    }

    public class I480_7C1SaveCommandHandler : CommandHandler<I480_7C1SaveCommand>
    {
        readonly IDocumentSession _session;

        public I480_7C1SaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(I480_7C1SaveCommand command)
        {
            // The I480_7C1 query converts its CompanyId with this same call, so a stored form is
            // found by the same company value.
            command.I480_7C1.CompanyId = _session.GetStringId<Company>(command.I480_7C1.CompanyId);
            // A form without an Id keeps it unset for the session to fill at Store; only a given
            // Id is converted.
            if (!string.IsNullOrEmpty(command.I480_7C1.Id))
                command.I480_7C1.Id = _session.GetStringId<I480_7C1>(command.I480_7C1.Id);

            _session.Store(command.I480_7C1);
            // Committing inside the handler means the form is written by the time Handle returns.
            _session.SaveChanges();
        }
    }
}
