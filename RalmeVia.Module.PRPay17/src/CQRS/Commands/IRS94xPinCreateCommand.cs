/*
 * Stores a new IRS94x PIN registration. Handle converts the registration's CompanyId to a full
 * company string id with GetStringId, then stores the registration and commits at once with
 * SaveChanges.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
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
            command.PinData.CompanyId =
                    _session.GetStringId<Company>(command.PinData.CompanyId);

            _session.Store(command.PinData);
            _session.SaveChanges();
        }
    }
}
