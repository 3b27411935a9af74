/*
 * Stores an IRS944 annual return. Handle converts CompanyId, and any non-empty Id, to full string
 * ids with GetStringId, then registers the document with the session through Store.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class IRS944AnnualReturnSaveCommand : ICommand
    {
        public IRS944 IRS944 { get; set; }
    }

    public class IRS944AnnualReturnSaveCommandHandler : CommandHandler<IRS944AnnualReturnSaveCommand>
    {
        private readonly IDocumentSession _session;

        public IRS944AnnualReturnSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS944AnnualReturnSaveCommand command)
        {
            command.IRS944.CompanyId = _session.GetStringId<Company>(command.IRS944.CompanyId);

            if (!string.IsNullOrEmpty(command.IRS944.Id))
            {
                command.IRS944.Id = _session.GetStringId<IRS944>(command.IRS944.Id);
            }

            // Store only tracks the document in the session. It reaches the database when
            // SaveChanges is called on this session, and Handle does not call it.
            _session.Store(command.IRS944);
        }
    }
}
