/*
 * Loads one payment by id, or returns null when the query carries no id.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PaymentQuery : simplyCQRS.Query.IQuery
    {
        public string Id { get; set; }
    }

    public class PaymentQueryHandler : simplyCQRS.Query.QueryHandler<PaymentQuery, Payment>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public PaymentQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override Payment Handle(PaymentQuery query)
        {
            // The id goes through GetStringId<Payment> before loading. Only null is rejected, so
            // an empty string still reaches Load.
            if (query.Id != null)
                return _session.Load<Payment>(_session.GetStringId<Payment>(query.Id));
            
            return null;
        }
    }
}
