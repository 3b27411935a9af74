/*
 * Computes year-to-date payment sums for one contractor: one handler uses the 4806C reducer, the
 * other the 4806AB reducer. Each handler queries its index through its transformer and keeps rows
 * with PayDate from 1 January of the pay date's year through the pay date itself. It waits until
 * indexes are not stale, then streams every matching row and adds up Services and Total. The two
 * handlers differ only in the index and transformer they use.
 */
namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    using System;
    using System.Linq;

    using RalmeVia.Module.PRPay15.Data.Enums;
    using RalmeVia.Module.PRPay15.Data.Reducers;
    using RalmeVia.Module.PRPay15.Data.Transformers;
    using RalmeVia.Module.PRPay15.Models;
    using RalmeVia.Utils.Utilities;

    using Raven.Abstractions.Data;
    using Raven.Client;
    using Raven.Client.Linq;

    using simplyCQRS;
    using simplyCQRS.Saga;

    /// <summary>
    /// Request for the 4806C sums; PayDate ends the window and its year sets the start.
    /// </summary>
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
            this._session = session;
        }

        public override PaymentYearSumation Handle(Payment6CCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            // The window is inclusive at both ends and starts at midnight on 1 January. A PayDate
            // of 15 June 2015 covers 1 January 2015 through 15 June 2015, with the end compared
            // against PayDate's full value, time of day included.
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);

            var sumation = new PaymentYearSumation { ContractorId = saga.ContractorId, PayDate = saga.PayDate };

            // Building the query sends nothing yet; it runs only when streamed below, after the
            // index wait.
            var query = this._session.Query<Payment_4806CYearSumationReducer.Result, Payment_4806CYearSumationReducer>()
                .TransformWith<Payment_4806CYearSumationTransformer, PaymentYearSumation>()
                .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            // Waiting first lets payments saved just before this call reach the index; otherwise
            // the sums could miss them.
            Bus.Execute(
                new WaitForNonStaleIndexesSaga { DocumentStore = this._session.Advanced.DocumentStore });

            // Streaming reads every match without the normal page-size cap on query results, so
            // each row in the window is summed.
            using (var enumerator = this._session.Advanced.Stream(query))
            {
                while (enumerator.MoveNext())
                {
                    sumation.Services += enumerator.Current.Document.Services;
                    sumation.Total += enumerator.Current.Document.Total;
                }
            }

            return sumation;
        }
    }

    /// <summary>
    /// Same calculation as the 4806C handler, over the 4806AB reducer and transformer.
    /// </summary>
    public class Payment6ABCalculateYTDSagaHandler : SagaHandler<Payment6ABCalculateYTDSaga, PaymentYearSumation>
    {
        private readonly IDocumentSession _session;

        public Payment6ABCalculateYTDSagaHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override PaymentYearSumation Handle(Payment6ABCalculateYTDSaga saga)
        {
            var dateTo = saga.PayDate;
            var dateFrom = new DateTime(saga.PayDate.Year, 1, 1);

            var sumation = new PaymentYearSumation { ContractorId = saga.ContractorId, PayDate = saga.PayDate };
            var query = this._session
                .Query<Payment_4806ABYearSumationReducer.Result, Payment_4806ABYearSumationReducer>()
                .TransformWith<Payment_4806ABYearSumationTransformer, PaymentYearSumation>()
                .Where(x => x.PayDate >= dateFrom && x.PayDate <= dateTo && x.ContractorId == saga.ContractorId);

            Bus.Execute(
                new WaitForNonStaleIndexesSaga { DocumentStore = this._session.Advanced.DocumentStore });
            using (var enumerator = this._session.Advanced.Stream(query))
            {
                while (enumerator.MoveNext())
                {
                    sumation.Services += enumerator.Current.Document.Services;
                    sumation.Total += enumerator.Current.Document.Total;
                }
            }

            return sumation;
        }
    }
}
