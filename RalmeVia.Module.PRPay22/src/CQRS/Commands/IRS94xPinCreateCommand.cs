/*
 * Creates an IRS94x PIN registration document. The handler passes the registration's company id
 * through GetStringId, then stores the registration and saves the session within the same call. It
 * never sets the registration's Id here.
 */
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using static RalmeVia.Utils.Extensions.ObjectExtensions;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class IRS94xPinCreateCommand : ICommand
    {
        public IRS94xPinRegistration PinData { get; set; }
    }

    public class IRS94xPinCreateCommandHandler : CommandHandler<IRS94xPinCreateCommand>
    {
        private readonly IDocumentSession _session;
        public IRS94xPinCreateCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS94xPinCreateCommand command)
        {
			// Only CompanyId is rewritten. The rest of PinData is stored exactly as the caller
			// sent it.
			command.PinData.CompanyId = _session.GetStringId<Company>(command.PinData.CompanyId);

            _session.Store(command.PinData);
            _session.SaveChanges();
        }
    }
}
