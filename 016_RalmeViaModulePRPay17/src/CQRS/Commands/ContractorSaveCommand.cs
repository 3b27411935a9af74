using RalmeVia.Exceptions;
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay17.Security;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Validators;
using RalmeVia.Rpc;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class ContractorSaveCommand : ICommand
    {
        public Contractor Contractor { get; set; }
    }

    /// <summary>
    /// Stores the contractor and saves immediately, so any other pending changes in this session
    /// are written along with it.
    /// </summary>
    public class ContractorSaveCommandHandler : CommandHandler<ContractorSaveCommand>
    {
        private readonly IDocumentSession _session;

        public ContractorSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ContractorSaveCommand command)
        {
            _session.Store(command.Contractor);
            _session.SaveChanges();
        }
    }
}
