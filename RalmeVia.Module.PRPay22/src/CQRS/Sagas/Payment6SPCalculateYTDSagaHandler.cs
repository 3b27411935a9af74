/*
 * Accumulates a contractor's Services, Total and Withheld amounts from the
 * Payment_4806SPYearSumationReducer index for the current year up to the pay date. The transformed
 * query is filtered by contractor and by the range from January 1 through the pay date. After the
 * bus waits for non-stale indexes, the stream is read to the end and each document's three amounts
 * are added to one summary.
 */
using System;
using System.Linq;

using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Transformers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class Payment6SPCalculateYTDSagaHandler : SagaHandler<Payment6SPCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        public Payment6SPCalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment6SPCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // Because the start is January 1 of PayDate's year, a pay date in December covers
            // almost the whole year.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            
            var sumary = new PaymentYearSumation(){ ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var ravenQueryable = _session.Query<Payment_4806SPYearSumationReducer.Result, Payment_4806SPYearSumationReducer>()
                      .TransformWith<Payment_4806SPYearSumationTransformer, PaymentYearSumation>()
                      .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // Streaming begins only once this wait finishes, so that recent payments are counted.
            Bus.Execute(new WaitForNonStaleIndexesSaga(){DocumentStore = _session.Advanced.DocumentStore});
            using (var enumerator = _session.Advanced.Stream(ravenQueryable))
            {
                while (enumerator.MoveNext())
                {
                    // All three sums grow in the same loop, so they always describe the same set
                    // of streamed results.
                    sumary.Services += enumerator.Current.Document.Services;
                    sumary.Total += enumerator.Current.Document.Total;
                    sumary.Withheld += enumerator.Current.Document.Withheld;
                }
            }

            return sumary;
        }
    }
}
