/*
 * Stores an IRS943 annual return. Handle converts CompanyId, and any non-empty Id, to full string
 * ids with GetStringId, then registers the document with the session through Store.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class IRS943AnnualReturnSaveCommand : ICommand
    {
        public IRS943 IRS943 { get; set; }
    }

    public class IRS943AnnualReturnSaveCommandHandler : CommandHandler<IRS943AnnualReturnSaveCommand>
    {
        private readonly IDocumentSession _session;

        public IRS943AnnualReturnSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS943AnnualReturnSaveCommand command)
        {
            command.IRS943.CompanyId = _session.GetStringId<Company>(command.IRS943.CompanyId);

            if (!string.IsNullOrEmpty(command.IRS943.Id))
            {
                command.IRS943.Id = _session.GetStringId<IRS943>(command.IRS943.Id);
            }

            // Store only tracks the document in the session. It reaches the database when
            // SaveChanges is called on this session, and Handle does not call it.
            _session.Store(command.IRS943);
        }
    }
}
