/*
 * Runs a payment search filtered by company and contractor. It can first pass the paging model
 * through UpdatePagingModelSaga for the payment entity. It then queries payments and returns them
 * with the total count and the paging model that was actually used.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PaymentSearchSaga : ISaga
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public PagingModel PagingModel { get; set; }
        /// <summary>
        /// When true, the update step is skipped and the caller's paging model goes to the query
        /// unchanged.
        /// </summary>
        public bool BypassSavingParameters { get; set; }
    }

    public class PaymentSearchSagaHandler : SagaHandler<PaymentSearchSaga, PaymentSearchSagaResult>
    {
        public override PaymentSearchSagaResult Handle(PaymentSearchSaga saga)
        {
            // The paging model is replaced by the one from the update saga only when saving is not
            // bypassed. The query below always reads saga.PagingModel, whichever model it ends up
            // holding.
            if (!saga.BypassSavingParameters) saga.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga { PagingModel = saga.PagingModel, Entity = PagingEntity.Payment });
            var response = Bus.Query<PaymentSearchQueryResult>(new PaymentSearchQuery { CompanyId = saga.CompanyId, ContractorId = saga.ContractorId, PagingModel = saga.PagingModel });
            return new PaymentSearchSagaResult { Payments = response.Payments, Total = response.Total, PagingModel = saga.PagingModel };
        }
    }

    public class PaymentSearchSagaResult
    {
        public IList<Payment> Payments { get; set; }
        public long Total { get; set; }
        public PagingModel PagingModel { get; set; }
    }
}
