/*
 * Stores an IRS943X document and commits it at once with SaveChanges. Unlike the annual return
 * save commands, Handle converts neither CompanyId nor Id, so both are stored exactly as the
 * caller sets them.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class IRS943XSaveCommand : ICommand
    {
        public IRS943X IRS943X { get; set; }
    }

    public class IRS943XSaveCommandHandler : CommandHandler<IRS943XSaveCommand>
    {
        private readonly IDocumentSession _session;

        public IRS943XSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS943XSaveCommand command)
        {
            _session.Store(command.IRS943X);
            _session.SaveChanges();
        }
    }
}
