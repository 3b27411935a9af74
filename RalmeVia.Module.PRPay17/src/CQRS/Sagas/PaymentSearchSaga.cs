/*
 * Runs a paged payment search filtered by company and contractor. Unless the caller asks to bypass
 * it, the paging model is first passed through UpdatePagingModelSaga as the payment entity. The
 * query's payments and total are returned together with whichever paging model was used.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PaymentSearchSagaHandler : SagaHandler<PaymentSearchSaga, PaymentSearchSagaResult>
    {
        public override PaymentSearchSagaResult Handle(PaymentSearchSaga saga)
        {
            // When BypassSavingParameters is true, the update step is skipped and the query uses
            // the caller's paging model exactly as passed in.
            if (!saga.BypassSavingParameters)
            {
                saga.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga { PagingModel = saga.PagingModel, Entity = PagingEntity.Payment });
            }

            var result = Bus.Query<PaymentSearchQueryResult>(new PaymentSearchQuery
            {
                CompanyId = saga.CompanyId,
                ContractorId = saga.ContractorId,
                PagingModel = saga.PagingModel
            });

            return new PaymentSearchSagaResult
            {
                Payments = result.Payments,
                Total = result.Total,
                PagingModel = saga.PagingModel
            };
        }
    }

    public class PaymentSearchSaga : ISaga
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public PagingModel PagingModel { get; set; }
        public bool BypassSavingParameters { get; set; }
    }

    public class PaymentSearchSagaResult
    {
        public IList<Payment> Payments { get; set; }
        /// <summary>
        /// The total is a long here, while the employee search returns an int.
        /// </summary>
        public long Total { get; set; }
        public PagingModel PagingModel { get; set; }
    }

}
