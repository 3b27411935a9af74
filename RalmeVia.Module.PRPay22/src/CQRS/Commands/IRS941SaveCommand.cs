/*
 * Saves IRS941X and IRS941 documents and commits each save immediately. Only the IRS941 handler
 * passes CompanyId and a non-empty Id through GetStringId before storing.
 */
using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class IRS941XSaveCommand : ICommand
    {
        public IRS941X IRS941X { get; set; }
    }

    public class IRS941XSaveCommandHandler : CommandHandler<IRS941XSaveCommand>
    {
        private readonly IDocumentSession _session;

        public IRS941XSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Stores the form as given with no id conversion, then commits all pending session
        /// changes.
        /// </summary>
        public override void Handle(IRS941XSaveCommand command)
        {
            _session.Store(command.IRS941X);
            _session.SaveChanges();
        }
    }

    public class IRS941SaveCommand : ICommand
    {
        public IRS941 IRS941 { get; set; }
    }

    public class IRS941SaveCommandHandler : CommandHandler<IRS941SaveCommand>
    {
        private IDocumentSession _session;

        public IRS941SaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(IRS941SaveCommand command)
        {
            // CompanyId is converted unconditionally. Id is converted only when it has a value, so
            // a new form keeps its empty Id.
            command.IRS941.CompanyId = _session.GetStringId<Company>(command.IRS941.CompanyId);
            if (!string.IsNullOrEmpty(command.IRS941.Id))
            {
                command.IRS941.Id = _session.GetStringId<IRS941>(command.IRS941.Id);
            }
            _session.Store(command.IRS941);
            // The commit happens here, so the caller does not need to save.
            _session.SaveChanges();
        }
    }

}
