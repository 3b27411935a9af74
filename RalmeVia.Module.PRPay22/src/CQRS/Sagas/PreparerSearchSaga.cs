/*
 * Searches preparers in two steps over the bus. The paging model always goes through
 * UpdatePagingModelSaga for the Preparer entity, which fills zero fields with defaults and saves
 * them as preferences; unlike the payroll search, there is no bypass flag. The resulting model
 * drives PreparerSearchQuery and is returned with the matches and the total.
 */
using simplyCQRS.Saga;

using simplyCQRS;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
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
			// Step 1: Update Pagination options for Preparers
			var SavePagingSaga = new UpdatePagingModelSaga
			{
				PagingModel = query.PagingModel,
				Entity = PagingEntity.Preparer
			};

			// Later steps must use this returned model, not the original one, so that they get the
			// filled-in defaults.
			query.PagingModel = Bus.Execute<PagingModel>(SavePagingSaga);

			// Step 2: Execute search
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
		public System.Collections.Generic.IList<Data.Entities.Preparer> Preparers { get; set; }
		public int Total { get; set; }
		public PagingModel PagingModel { get; set; }
	}
}
