/*
 * Holds both the saga message and the handler that sums a contractor's Total and Withheld amounts
 * for the year so far. The handler queries the Payment_4806GYearSumationReducer index through its
 * transformer and keeps only that contractor's results dated from January 1 of the pay date's year
 * up to the pay date, inclusive. Before streaming, it asks the bus to wait until the document
 * store's indexes are no longer stale. Each streamed document then adds to the running summary.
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
    public class Payment6GCalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate {get; set;}
    }

    public class Payment6GCalculateYTDSagaHandler : SagaHandler<Payment6GCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        /// <summary>
        /// The session is supplied by the constructor, and the query, the document store used for
        /// the index wait and the stream all come from it.
        /// </summary>
        public Payment6GCalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment6GCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // For a pay date in September, the range starts on January 1 of that year and ends at
            // the pay date's exact timestamp.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            
            var sumary = new PaymentYearSumation(){ ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var ravenQueryable = _session.Query<Payment_4806GYearSumationReducer.Result, Payment_4806GYearSumationReducer>()
                      .TransformWith<Payment_4806GYearSumationTransformer, PaymentYearSumation>()
                      .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // The wait sits between building the query and opening the stream, so the results
            // reflect writes that came just before.
            Bus.Execute(new WaitForNonStaleIndexesSaga(){DocumentStore = _session.Advanced.DocumentStore});
            using (var enumerator = _session.Advanced.Stream(ravenQueryable))
            {
                while (enumerator.MoveNext())
                {
                    sumary.Total += enumerator.Current.Document.Total;
                    // With no matching results, Total and Withheld remain at their starting
                    // values.
                    sumary.Withheld += enumerator.Current.Document.Withheld;
                }
            }

            return sumary;
        }
    }
}
