/*
 * Deletes every payment of one company with a set-based delete on the Payment_Search index. Handle
 * first runs a count query with WaitForNonStaleResultsAsOfNow and discards its result. It then
 * passes the same company filter, as query text, to DeleteByIndex.
 */
using Raven.Client;
using System;
using simplyCQRS;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PaymentDeleteByCompanyIdCommandHandler : CommandHandler<PaymentDeleteByCompanyIdCommand>
    {
        private readonly IDocumentSession _session;

        public PaymentDeleteByCompanyIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PaymentDeleteByCompanyIdCommand command)
        {
            // First we have to wait until new payments were stored, otherwise received bulk delete operation outperform hard write and saftey delete operation affect significantly
            _session.Query<Payment, Payment_Search>()
                                    .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                                    .Where(p => p.CompanyId == command.CompanyId)
                                    .Count();
            // typeof(Payment_Search).Name gives "Payment_Search", which becomes the index name
            // "Payment/Search". ToString on the LINQ query yields its query text. allowStale: true
            // lets the delete run at once on the index the count above has just waited for.
            // CompanyId is compared as sent, without GetStringId.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(typeof(Payment_Search).Name.Replace("_", "/"), new Raven.Abstractions.Data.IndexQuery() { Query = _session.Query<Payment, Payment_Search>().Where(p => p.CompanyId == command.CompanyId).ToString() }, allowStale: true);
        }
    }

    public class PaymentDeleteByCompanyIdCommand : ICommand
    {
        public string CompanyId { get; set; }
    }
}
