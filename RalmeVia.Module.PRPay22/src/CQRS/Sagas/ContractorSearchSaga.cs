/*
 * Searches a company's contractors one page at a time. The handler first runs the paging model
 * through UpdatePagingModelSaga for the Contractor entity and replaces the saga's model with the
 * returned one. It then runs the search query with that model and returns the contractors, the
 * total and the updated paging model, so the caller sees the settings actually applied.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class ContractorSearchSaga : ISaga
    {
        public string CompanyId { get; set; }

        public PagingModel PagingModel { get; set; }
    }

    public class ContractorSearchSagaHandler : SagaHandler<ContractorSearchSaga, ContractorSearchSagaResult>
    {
        public override ContractorSearchSagaResult Handle(ContractorSearchSaga saga)
        {
            // This update must run before the query, because the query reads saga.PagingModel and
            // would otherwise use the caller's unadjusted settings.
            saga.PagingModel = Bus.Execute<PagingModel>(
                new UpdatePagingModelSaga
                {
                    PagingModel = saga.PagingModel,
                    Entity = PagingEntity.Contractor
                }
            );
            var query = Bus.Query<ContractorSearchQueryResult>(
                new ContractorSearchQuery
                {
                    CompanyId = saga.CompanyId,
                    PagingModel = saga.PagingModel
                }
            );

            return new ContractorSearchSagaResult
            {
                Contractors = query.Contractors,
                Total = query.Total,
                PagingModel = saga.PagingModel
            };
        }
    }

    public class ContractorSearchSagaResult
    {
        public IList<Contractor> Contractors { get; set; }

        public int Total { get; set; }

        public PagingModel PagingModel { get; set; }
    }
}
