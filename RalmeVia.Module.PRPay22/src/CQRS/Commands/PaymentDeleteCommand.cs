/*
 * Deletes one Payment by id against the database directly, after passing the id through
 * GetStringId<Payment>.
 */
using RalmeVia.Data;
using FluentValidation.Results;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PaymentDeleteCommand : ICommand
    {
        public string Id { get; set; }
    }

    public class PaymentDeleteCommandHandler : CommandHandler<PaymentDeleteCommand>
    {
        private readonly IDocumentSession _session;

        public PaymentDeleteCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PaymentDeleteCommand command)
        {
            var id = _session.GetStringId<Payment>(command.Id);
            // Bypasses the session, so a copy of the payment loaded in this session is not marked
            // deleted.
            _session.Advanced.DocumentStore.DatabaseCommands.Delete(id, null);
        }
    }

}
