using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Exceptions;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Validators;
using RalmeVia.Module.PRPay17.Security;
using RalmeVia.Rpc;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class CompanySaveCommand : ICommand
    {
        public Company Company { get; set; }
    }

    /// <summary>
    /// Only queues the company in the session. Nothing is written until the caller calls
    /// SaveChanges.
    /// </summary>
    public class CompanySaveCommandHandler : CommandHandler<CompanySaveCommand>
    {
        private readonly IDocumentSession _session;

        public CompanySaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CompanySaveCommand command)
        {
            _session.Store(command.Company);
        }
    }
}
