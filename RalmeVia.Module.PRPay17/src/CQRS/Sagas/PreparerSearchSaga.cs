/*
 * Runs a paged preparer search. UpdatePagingModelSaga first fills in and stores the paging
 * settings, then PreparerSearchQuery runs with them. The result returns the preparers, the total
 * and the completed paging model, so the caller sees the defaults that were applied.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using Raven.Abstractions.Linq;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PreparerSearchSaga : ISaga
    {
        public string PreparerId { get; set; }
        public PagingModel PagingModel { get; set; }
    }

    public class PreparerSearchSagaHandler : SagaHandler<PreparerSearchSaga, PreparerSearchSagaResult>
    {
        public override PreparerSearchSagaResult Handle(PreparerSearchSaga query)
        {
            // This must run before the query, because it replaces a zero page, size or status and
            // an empty sort field that the query then uses.
            query.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga { PagingModel = query.PagingModel, Entity = PagingEntity.Preparer });

            var result = Bus.Query<PreparerSearchQueryResult>(new PreparerSearchQuery
            {
                PreparerId = query.PreparerId,
                PagingModel = query.PagingModel
            });

            return new PreparerSearchSagaResult
                {
                    Preparers = result.Preparers,
                    Total = result.Total,
                    PagingModel = query.PagingModel
                };
        }
    }

    public class PreparerSearchSagaResult
    {
        /// <summary>
        /// The preparers and Total are passed through from the query result unchanged.
        /// </summary>
        public IList<Data.Entities.Preparer> Preparers { get; set; }
        public int Total { get; set; }
        public PagingModel PagingModel { get; set; }
    }
}
