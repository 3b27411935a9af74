/*
 * Defines the saga message and the handler that together produce a contractor's year-to-date Total
 * from the Payment_4807GYearSumationReducer index. The handler keeps that contractor's transformed
 * results dated from January 1 of the pay date's year through the pay date, waits via the bus for
 * non-stale indexes, then streams every match. Each match's Total is added to a summary that also
 * carries the contractor id and pay date back to the caller.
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
    public class Payment7GCalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate { get;set; }
    }

    public class Payment7GCalculateYTDSagaHandler : SagaHandler<Payment7GCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        /// <summary>
        /// Every query and stream in Handle runs through this injected session, and the index wait
        /// reaches the document store through it too.
        /// </summary>
        public Payment7GCalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment7GCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // With a pay date in June, results from January 1 through that June timestamp are
            // included.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            
            var sumary = new PaymentYearSumation(){ ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var ravenQueryable = _session.Query<Payment_4807GYearSumationReducer.Result, Payment_4807GYearSumationReducer>()
                      .TransformWith<Payment_4807GYearSumationTransformer, PaymentYearSumation>()
                      .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // The index wait must come before streaming, so the sum includes the newest stored
            // payments.
            Bus.Execute(new WaitForNonStaleIndexesSaga(){DocumentStore = _session.Advanced.DocumentStore});
            using (var enumerator = _session.Advanced.Stream(ravenQueryable))
            {
                while (enumerator.MoveNext())
                {
                    // Only Total is added, so the loop leaves every other summary amount at its
                    // starting value.
                    sumary.Total += enumerator.Current.Document.Total;
                }
            }

            return sumary;
        }
    }
}
