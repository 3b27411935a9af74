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

        public override void Handle(W2CSaveCommand query)
        {
            query.W2C.CompanyId = _session.GetStringId<Company>(query.W2C.CompanyId);

            if (string.IsNullOrWhiteSpace(query.W2C.Id))
                query.W2C.Id = null;

            using (var transactionScope = new TransactionScope())
            {
                _session.Store(query.W2C);
                _session.SaveChanges();
                _session.Advanced.DocumentStore.DatabaseCommands.Patch(query.W2C.Amends, new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "AmendedBy", Value = query.W2C.Id } });
                transactionScope.Complete();
            }
        }
    }
}
