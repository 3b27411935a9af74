/*
 * Computes a contractor's year-to-date payment totals from RavenDB map-reduce indexes, with one
 * saga and handler pair for 4806C and one for 4806AB. Each handler covers January 1 of the pay
 * date's year through the pay date, filtered by contractor. It waits for indexes to finish
 * updating, then streams every matching reduce result and adds up Services, Total and Withheld.
 * The two handlers differ only in the reducer and transformer they query.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Transformers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class Payment6CCalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate { get; set; }
    }

    public class Payment6ABCalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate { get; set; }
    }

    public class Payment6CCalculateYTDSagaHandler : SagaHandler<Payment6CCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        public Payment6CCalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment6CCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // For PayDate 2022-06-15 10:00, the range runs from 2022-01-01 00:00 through
            // 2022-06-15 10:00, with both ends inclusive. A pay date on January 1 gives a range
            // inside that single day.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            var q = new PaymentYearSumation { ContractorId = saga.ContractorId, PayDate = saga.PayDate };
            var result = _session
                .Query<Payment_4806CYearSumationReducer.Result, Payment_4806CYearSumationReducer>()
                .TransformWith<Payment_4806CYearSumationTransformer, PaymentYearSumation>()
                .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // The wait runs before streaming so that payments written just before this call are
            // reflected in the index results being summed.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            // Streaming reads every match without page-size limits. The using block disposes the
            // stream even if summing throws.
            using (var enumerable = _session.Advanced.Stream(result))
            {
                // With no matching rows, the three sums stay at the initial values of the new
                // PaymentYearSumation.
                while (enumerable.MoveNext())
                {
                    q.Services += enumerable.Current.Document.Services;
                    q.Total += enumerable.Current.Document.Total;
                    q.Withheld += enumerable.Current.Document.Withheld;
                }
            }

            return q;
        }
    }

    /// <summary>
    /// This works like the 4806C handler above, but reads the 4806AB reducer and transformer.
    /// </summary>
    public class Payment6ABCalculateYTDSagaHandler : SagaHandler<Payment6ABCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        public Payment6ABCalculateYTDSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override PaymentYearSumation Handle(Payment6ABCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            var q = new PaymentYearSumation { ContractorId = saga.ContractorId, PayDate = saga.PayDate };
            var result = _session
                .Query<Payment_4806ABYearSumationReducer.Result, Payment_4806ABYearSumationReducer>()
                .TransformWith<Payment_4806ABYearSumationTransformer, PaymentYearSumation>()
                .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            using (var enumerable = _session.Advanced.Stream(result))
            {
                while (enumerable.MoveNext())
                {
                    q.Services += enumerable.Current.Document.Services;
                    q.Total += enumerable.Current.Document.Total;
                    q.Withheld += enumerable.Current.Document.Withheld;
                }
            }

            return q;
        }
    }
}
