/*
 * Collects every Payment of one contractor. It first forces Payment_Search to catch up with recent
 * writes, then streams all matching documents into a list.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PaymentAllFromContractorIdQuery:IQuery
    {
        /// <summary>
        /// The value is compared exactly with Payment.ContractorId.
        /// </summary>
        public string ContractorId { get; set; }
    }

    public class PaymentAllFromContractorIdQueryResult
    {
        public List<Payment> Payments { get; set; }
    }

    public class PaymentAllFromContractorIdQueryHandler : QueryHandler<PaymentAllFromContractorIdQuery, PaymentAllFromContractorIdQueryResult>
    {
        readonly IDocumentSession _session;

        public PaymentAllFromContractorIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentAllFromContractorIdQueryResult Handle(PaymentAllFromContractorIdQuery query)
        {
            // The result of this query is discarded. Its only effect is to block until
            // Payment_Search reflects all writes up to now, so that the stream below sees them.
            // Take(1) keeps this waiting query cheap.
            _session.Query<Payment, Payment_Search>()
                .Customize(c=>c.WaitForNonStaleResultsAsOfNow())
                .Where(x => x.ContractorId == query.ContractorId)
                .Take(1)
                .ToList();

            // This query is only built here. It runs when GetCollection streams it.
            var q = _session.Query<Payment, Payment_Search>()
                .Where(x => x.ContractorId == query.ContractorId);

            return new PaymentAllFromContractorIdQueryResult
            {
                Payments = GetCollection(q)
            };
        }

        /// <summary>
        /// Streaming reads every match instead of one page of results. The streamed documents are
        /// not tracked by the session, so editing them does not persist on SaveChanges.
        /// </summary>
        List<Payment> GetCollection(IQueryable<Payment> q)
        {
            var result = new List<Payment>();
            // Disposing the enumerator closes the open stream even if reading fails partway.
            using (var r = _session.Advanced.Stream(q))
            {
                while (r.MoveNext())
                {
                    result.Add(r.Current.Document);
                }
            }
            return result;
        }
    }
}
