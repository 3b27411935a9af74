/*
 * Computes a contractor's year-to-date total from the Payment_4806AYearSumationReducer index. It
 * filters the transformed results to the range from January 1 through the pay date, waits for
 * indexes to catch up, then streams every match and adds up its Total.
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
    public class Payment6ACalculateYTDSagaHandler: SagaHandler<Payment6ACalculateYTDSaga, PaymentYearSumation>
    {
         private readonly IDocumentSession _session;

        public Payment6ACalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment6ACalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // A pay date in May gives January 1 of that same year. dateTo keeps the pay date's
            // time of day, and both ends of the range are inclusive.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            var sumary = new PaymentYearSumation(){ ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var ravenQueryable = _session.Query<Payment_4806AYearSumationReducer.Result, Payment_4806AYearSumationReducer>()
                      .TransformWith<Payment_4806AYearSumationTransformer, PaymentYearSumation>()
                      .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // The wait runs before streaming so the streamed results include payments stored just
            // before this call.
            Bus.Execute(new WaitForNonStaleIndexesSaga(){DocumentStore = _session.Advanced.DocumentStore});
            using (var enumerator = _session.Advanced.Stream(ravenQueryable))
            {
                while (enumerator.MoveNext())
                {
                    // When nothing matches, the loop never runs and Total keeps the value it
                    // starts with in a new PaymentYearSumation.
                    sumary.Total += enumerator.Current.Document.Total;
                }
            }

            return sumary;
        }
    }
}
