/*
 * Stores one Contractor and commits the session at once.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class ContractorSaveCommand : ICommand
    {
        public Contractor Contractor { get; set; }
    }

    public class ContractorSaveCommandHandler : CommandHandler<ContractorSaveCommand>
    {
        private readonly IDocumentSession _session;

        public ContractorSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ContractorSaveCommand command)
        {
            // SaveChanges commits this contractor together with any other changes pending in the
            // session.
            _session.Store(command.Contractor);
            _session.SaveChanges();
        }
    }
}
