/*
 * Runs a payroll search in two stages over the bus. Unless the saga bypasses it, the paging model
 * first goes through UpdatePagingModelSaga for the Payroll entity, which fills defaults and saves
 * them as preferences, and the returned model replaces the caller's. The search query then uses
 * that model, and the result returns it along with the payrolls and total.
 */
using System.Collections.Generic;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	public class PayrollSearchSagaHandler : SagaHandler<PayrollSearchSaga, PayrollSearchSagaResult>
	{
		public override PayrollSearchSagaResult Handle(PayrollSearchSaga query)
		{
			// With the bypass set, zero page size or status reach the query unchanged, because no
			// defaults are applied.
			if (!query.BypassSavingParameters)
			{
				// 1. Execute Save Paging Model Saga 
				var SavePagingSaga = new UpdatePagingModelSaga
				{
					PagingModel = query.PagingModel,
					Entity = PagingEntity.Payroll
				};

				// 2. Save Search Parameters
				query.PagingModel = Bus.Execute<PagingModel>(SavePagingSaga);
			}

			var result = Bus.Query<PayrollSearchQueryResult>(new PayrollSearchQuery
			{
				CompanyId = query.CompanyId,
				EmployeeId = query.EmployeeId,
				PagingModel = query.PagingModel
			});

			return new PayrollSearchSagaResult
			{
				Payrolls = result.Payrolls,
				Total = result.Total,
				PagingModel = query.PagingModel
			};
		}
	}

	public class PayrollSearchSagaResult
	{
		public IList<Payroll> Payrolls { get; set; }
		public long Total { get; set; }
		public PagingModel PagingModel { get; set; }
	}
}
