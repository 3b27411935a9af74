/*
 * Loads a single Payment by id through the injected session.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PaymentQuery : IQuery
    {
        public string Id { get; set; }
    }

    public class PaymentQueryHandler : QueryHandler<PaymentQuery, Payment>
    {
        readonly IDocumentSession _session;

        public PaymentQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override Payment Handle(PaymentQuery query)
        {
            // A null id returns null without touching the session. Any other id is expanded with
            // GetStringId, and Load returns null if no payment has that id.
            return query.Id != null ? _session.Load<Payment>(_session.GetStringId<Payment>(query.Id)) : null;
        }
    }
}
