/*
 * Stores one Payment and commits the session at once.
 */
using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PaymentSaveCommand : ICommand
    {
        public Payment Payment { get; set; }
    }

    public class PaymentSaveCommandHandler : CommandHandler<PaymentSaveCommand>
    {
        private readonly IDocumentSession _session;

        public PaymentSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PaymentSaveCommand command)
        {
            // SaveChanges also flushes any other changes pending in the session.
            _session.Store(command.Payment);
            _session.SaveChanges();
        }
    }

}
