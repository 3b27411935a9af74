/*
 * Saves a W-2c form and records its id on the document it amends. The company id is converted
 * first. A blank Id becomes null so the session assigns a new one. The store, the save and the
 * AmendedBy patch all run in one transaction scope.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;
using System.Transactions;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class W2CSaveCommand : ICommand
    {
        public W2C W2C { get; set; }
    }

    public class W2CSaveCommandHandler : CommandHandler<W2CSaveCommand>
    {
        readonly IDocumentSession _session;

        public W2CSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2CSaveCommand command)
        {
            command.W2C.CompanyId = _session.GetStringId<Company>(command.W2C.CompanyId);

            // Whitespace-only ids count as blank, so "  " is treated the same as no id.
            if (string.IsNullOrWhiteSpace(command.W2C.Id))
                command.W2C.Id = null;

            using (var transactionScope = new TransactionScope())
            {
                _session.Store(command.W2C);
                _session.SaveChanges();
                // The patch runs after SaveChanges so that a newly assigned W2C.Id is already set
                // when it is copied into AmendedBy.
                _session.Advanced.DocumentStore.DatabaseCommands.Patch(command.W2C.Amends, new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "AmendedBy", Value = command.W2C.Id } });
                transactionScope.Complete();
            }
        }
    }
}
