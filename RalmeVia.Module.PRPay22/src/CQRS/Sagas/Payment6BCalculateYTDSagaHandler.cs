/*
 * Sums one contractor's Total and Withheld amounts from the Payment_4806BYearSumationReducer
 * index, covering January 1 of the pay date's year through the pay date. The query is built first,
 * then the bus waits for non-stale indexes, and only then are the transformed results streamed.
 * The returned summary echoes the contractor id and pay date, so callers can match it to their
 * request.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Transformers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class Payment6BCalculateYTDSagaHandler : SagaHandler<Payment6BCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        public Payment6BCalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment6BCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // Only the year comes from PayDate, so a pay date late in the year and one early in
            // that year share the same starting point.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            
            var sumary = new PaymentYearSumation(){ ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var ravenQueryable = _session.Query<Payment_4806BYearSumationReducer.Result, Payment_4806BYearSumationReducer>()
                      .TransformWith<Payment_4806BYearSumationTransformer, PaymentYearSumation>()
                      .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // Indexes are brought up to date before the stream opens, so that payments written
            // just before this call show up in the sums.
            Bus.Execute(new WaitForNonStaleIndexesSaga(){DocumentStore = _session.Advanced.DocumentStore});
            using (var enumerator = _session.Advanced.Stream(ravenQueryable))
            {
                while (enumerator.MoveNext())
                {
                    sumary.Total += enumerator.Current.Document.Total;
                    // Withheld is added in the same pass as Total, so both sums cover exactly the
                    // same set of results.
                    sumary.Withheld += enumerator.Current.Document.Withheld;
                }
            }

            return sumary;
        }
    }
}
