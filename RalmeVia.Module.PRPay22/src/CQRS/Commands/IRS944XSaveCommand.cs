/*
 * Stores an IRS944X document and commits it at once with SaveChanges. Handle converts neither
 * CompanyId nor Id, so both are stored exactly as the caller sets them.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class IRS944XSaveCommand : ICommand
    {
        public IRS944X IRS944X { get; set; }
    }

    public class IRS944XSaveCommandHandler : CommandHandler<IRS944XSaveCommand>
    {
        private readonly IDocumentSession _session;

        public IRS944XSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS944XSaveCommand command)
        {
            _session.Store(command.IRS944X);
            _session.SaveChanges();
        }
    }
}
