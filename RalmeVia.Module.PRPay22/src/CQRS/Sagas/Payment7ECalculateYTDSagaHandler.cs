/*
 * Returns one contractor's year-to-date Total from the Payment_4807EYearSumationReducer index. It
 * queries the transformed results for that contractor between January 1 of the pay date's year and
 * the pay date, both inclusive. It then asks the bus to wait for non-stale indexes, streams the
 * matches and adds each Total to the summary.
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
    public class Payment7ECalculateYTDSagaHandler : SagaHandler<Payment7ECalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        public Payment7ECalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment7ECalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // A pay date in March gives a range from January 1 through that March timestamp in the
            // same year.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            
            var sumary = new PaymentYearSumation(){ ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var ravenQueryable = _session.Query<Payment_4807EYearSumationReducer.Result, Payment_4807EYearSumationReducer>()
                      .TransformWith<Payment_4807EYearSumationTransformer, PaymentYearSumation>()
                      .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // The wait comes before the stream opens, so payments saved just before the call are
            // part of the sum.
            Bus.Execute(new WaitForNonStaleIndexesSaga(){DocumentStore = _session.Advanced.DocumentStore});
            using (var enumerator = _session.Advanced.Stream(ravenQueryable))
            {
                while (enumerator.MoveNext())
                {
                    // Only Total is accumulated here, so any other summary amounts keep the values
                    // a new PaymentYearSumation starts with.
                    sumary.Total += enumerator.Current.Document.Total;
                }
            }

            return sumary;
        }
    }
}
