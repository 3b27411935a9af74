/*
 * Searches one company's contractors page by page. The paging model first passes through
 * UpdatePagingModelSaga for the Contractor entity, and the returned model replaces the saga's own
 * before the search query runs with it. The updated model is sent back in the result, so the
 * caller sees the paging that was actually applied.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class ContractorSearchSagaHandler : SagaHandler<ContractorSearchSaga, ContractorSearchSagaResult>
  {
    public override ContractorSearchSagaResult Handle(ContractorSearchSaga saga)
    {
      saga.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga
      {
        PagingModel = saga.PagingModel,
        Entity = PagingEntity.Contractor
      });

      var result = Bus.Query<ContractorSearchQueryResult>(new ContractorSearchQuery
      {
        CompanyId = saga.CompanyId,
        PagingModel = saga.PagingModel
      });
      
      return new ContractorSearchSagaResult
        {
          Contractors = result.Contractors,
          Total = result.Total,
          PagingModel = saga.PagingModel
        };
    }
  }

  public class ContractorSearchSagaResult
  {
    public IList<Contractor> Contractors { get; set; }

    /// <summary>
    /// Total comes from the query result, not from the size of Contractors.
    /// </summary>
    public int Total { get; set; }

    public PagingModel PagingModel { get; set; }
  }

  public class ContractorSearchSaga : ISaga
  {
    public string CompanyId { get; set; }
    
    public PagingModel PagingModel { get; set; }
  }
}
