/*
 * Saves one I480_7B17B form through the injected RavenDB session. The handler rewrites the form's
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
    /// Stores the company's I480_7B17B form.
    /// </summary>
    public class I480_7B17BSaveCommand : ICommand
    {
        public I480_7B17B I480_7B17B { get; set; }
    }

    public class I480_7B17BSaveCommandHandler : CommandHandler<I480_7B17BSaveCommand>
    {
        readonly IDocumentSession _session;

        public I480_7B17BSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(I480_7B17BSaveCommand command)
        {
            // The I480_7B17B query converts its CompanyId with this same call, so a stored form is
            // found by the same company value.
            command.I480_7B17B.CompanyId = _session.GetStringId<Company>(command.I480_7B17B.CompanyId);
            // A form without an Id keeps it unset for the session to fill at Store; only a given
            // Id is converted.
            if (!string.IsNullOrEmpty(command.I480_7B17B.Id))
                command.I480_7B17B.Id = _session.GetStringId<I480_7B17B>(command.I480_7B17B.Id);

            _session.Store(command.I480_7B17B);
            // Committing inside the handler means the form is written by the time Handle returns.
            _session.SaveChanges();
        }
    }
}
