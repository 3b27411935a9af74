/*
 * Deletes a list of W-2c forms for one company and clears AmendedBy on each document they amend.
 * Each id is loaded on its own, and the form is skipped if it is missing or belongs to another
 * company. For each remaining form, the delete and the patch run inside their own transaction
 * scope.
 */
using System.Collections.Generic;
using System.Transactions;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class W2CDeleteFormsCommand : ICommand
    {
        public string CompanyId { get; set; }
        public List<string> W2CIds { get; set; }
    }

    public class W2CDeleteFormsCommandHandler : CommandHandler<W2CDeleteFormsCommand>
    {
        readonly IDocumentSession _session;

        public W2CDeleteFormsCommandHandler(IDocumentSession session)
        {
            _session = session;
            // Each id costs its own Load request, so the per-session request cap is lifted to
            // allow long lists.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override void Handle(W2CDeleteFormsCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            command.W2CIds.ForEach(x =>
            {
                var doc = _session.Load<W2C>(x);
                // A form whose CompanyId differs from the converted company id is left untouched,
                // so a caller cannot remove another company's forms by id.
                if (doc == null || doc.CompanyId != companyId)
                    return;
                // The delete and the patch share one ambient transaction, so they are completed
                // together by Complete.
                using (var transactionScope = new TransactionScope())
                {
                    _session.Advanced.DocumentStore.DatabaseCommands.Delete(x, null);
                    // Setting AmendedBy to null undoes the link that W2CSaveCommand writes on the
                    // amended document when a W-2c is saved.
                    _session.Advanced.DocumentStore.DatabaseCommands.Patch(doc.Amends, new[] { new PatchRequest { Type = PatchCommandType.Set, Name = "AmendedBy", Value = null } });
                    _session.SaveChanges();
                    transactionScope.Complete();
                }
            });
        }
    }
}
