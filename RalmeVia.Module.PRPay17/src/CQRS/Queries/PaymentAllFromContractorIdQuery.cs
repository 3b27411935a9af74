/*
 * Collects every payment of one contractor. A throwaway query first waits until the Payment_Search
 * index is current. The real query is then streamed through GetCollection, so the result is not
 * limited to a single page of query results.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PaymentAllFromContractorIdQuery : simplyCQRS.Query.IQuery
    {
        public string ContractorId { get; set; }
    }

    public class PaymentAllFromContractorIdQueryHandler :
        simplyCQRS.Query.QueryHandler<PaymentAllFromContractorIdQuery, PaymentAllFromContractorIdQueryResult>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public PaymentAllFromContractorIdQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentAllFromContractorIdQueryResult Handle(PaymentAllFromContractorIdQuery query)
        {
            // Take(0) loads no documents. The call only blocks until the index is non-stale as of
            // now, because the streamed query below carries no such wait.
            _session.Query<Payment, Payment_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(x => x.ContractorId == query.ContractorId)
                .Take(0)
                .ToList();

            var baseQ = _session.Query<Payment, Payment_Search>()
                .Where(x => x.ContractorId == query.ContractorId);

            return new PaymentAllFromContractorIdQueryResult
            {
                Payments = GetCollection(baseQ)
            };
        }

        /// <summary>
        /// Holds every streamed document in memory at once, so the returned list grows with the
        /// contractor's payment count.
        /// </summary>
        private List<Payment> GetCollection(IQueryable<Payment> q)
        {
            var result = new List<Payment>();
            // Reads the results one at a time and keeps only each document. The using block
            // disposes the stream when reading ends or throws.
            using (var enumerator = _session.Advanced.Stream(q))
            {
                while (enumerator.MoveNext())
                {
                    result.Add(enumerator.Current.Document);
                }
            }
            return result;
        }
    }

    public class PaymentAllFromContractorIdQueryResult
    {
        public List<Payment> Payments { get; set; }
    }
}
