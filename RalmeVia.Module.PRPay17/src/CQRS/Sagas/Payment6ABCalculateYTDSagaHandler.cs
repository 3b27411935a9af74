/*
 * Sums a contractor's 4806AB payments from the start of PayDate's year through PayDate. It queries
 * the 4806AB year-summation index, projects the rows with its transformer, waits for indexes to be
 * non-stale and then streams every match. Services and Total are accumulated into one
 * PaymentYearSumation.
 */
using System;
using System.Linq;
using RalmeVia.Data.Sagas;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Data.Transformers;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Abstractions.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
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
            // The range starts on the first day of PayDate's year and ends at PayDate inclusive,
            // so a payment later in the year is never counted.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);
            var result = new PaymentYearSumation { ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            var resultsQ = _session.Query<Payment_4806ABYearSumationReducer.Result, Payment_4806ABYearSumationReducer>()
                .TransformWith<Payment_4806ABYearSumationTransformer, PaymentYearSumation>()
                .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            var waitSaga = new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore };

            // Waiting first lets the index catch up, so recently saved payments appear in the
            // stream.
            Bus.Execute(waitSaga);

            // Streaming reads every matching result instead of one page; with no matches the
            // result keeps the initial values of a new PaymentYearSumation.
            using (var stream = _session.Advanced.Stream(resultsQ))
            {
                while (stream.MoveNext())
                {
                    result.Services = result.Services + stream.Current.Document.Services;
                    result.Total = result.Total + stream.Current.Document.Total;
                }
            }

            return result;
        }
    }
}
