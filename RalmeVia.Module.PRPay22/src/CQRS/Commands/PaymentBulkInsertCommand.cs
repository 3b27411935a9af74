/*
 * Writes a list of payments through the store's bulk insert stream with default options, outside
 * the session. Payments starts as an empty list, so an empty command writes nothing. Documents are
 * stored as given, with no id conversion, and the operation completes when the using block
 * disposes it.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PaymentBulkInsertCommand : ICommand
    {
        public PaymentBulkInsertCommand()
        {
            Payments = new List<Payment>();
        }

        public IList<Payment> Payments { get; set; }
    }

    public class PaymentBulkInsertCommandHandler : CommandHandler<PaymentBulkInsertCommand>
    {
        private readonly IDocumentSession _session;

        public PaymentBulkInsertCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PaymentBulkInsertCommand command)
        {
            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {
                foreach (var payment in command.Payments)
                {
                    bulkInsert.Store(payment);
                }
            }
        }
    }
}
