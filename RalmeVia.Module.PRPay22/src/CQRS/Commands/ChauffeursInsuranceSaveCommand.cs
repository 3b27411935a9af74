/*
 * Converts a ChauffeursInsurance document's company id, and its own id when set, with GetStringId,
 * then registers the document with the session. Nothing is committed here.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class ChauffeursInsuranceSaveCommand : ICommand
    {
        public ChauffeursInsurance ChauffeursInsurance { get; set; }
    }

    public class ChauffeursInsuranceSaveCommandHandler : CommandHandler<ChauffeursInsuranceSaveCommand>
    {
        private readonly IDocumentSession _session;

        public ChauffeursInsuranceSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ChauffeursInsuranceSaveCommand command)
        {
            command.ChauffeursInsurance.CompanyId = _session.GetStringId<Company>(command.ChauffeursInsurance.CompanyId);

            if (!string.IsNullOrEmpty(command.ChauffeursInsurance.Id))
            {
                command.ChauffeursInsurance.Id = _session.GetStringId<ChauffeursInsurance>(command.ChauffeursInsurance.Id);
            }

            // No SaveChanges follows Store. The document is only written if SaveChanges is later
            // called on this same session, and it is lost if the session is disposed first.
            _session.Store(command.ChauffeursInsurance);
        }

    }
}
