/*
 * Searches W-2c records after checking the paging model. Unless bypassed, a zero page size is
 * filled from the saved W2CToShow setting, or 4, and saved back through ApplicationUpdateCommand.
 * The order key and status strings are then checked against W2SortOptions and W2ShowOptions. When
 * they name no member, they are replaced with Name and All. The search runs with the checked
 * model, which is returned with the results and total.
 */
using System;
using simplyCQRS;
using simplyCQRS.Saga;

using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2
{
	public class W2CSearchSagaHandler : SagaHandler<W2CSearchSaga, W2CSearchSagaResult>
	{
		public override W2CSearchSagaResult Handle(W2CSearchSaga query)
		{
			if(!query.BypassSavingParameters && !query.BypassSavingParameters)
			{
				// 1. Save pagination parameters to DB
				var app = Bus.Query<Application>(new ApplicationQuery());
				query.PagingModel.pageSize = query.PagingModel.pageSize == 0 ? (app.W2CToShow == 0 ? 4 : app.W2CToShow) : query.PagingModel.pageSize;
				app.W2CToShow = query.PagingModel.pageSize;
				Bus.Send(new ApplicationUpdateCommand { Application = app });
			}

			// 2. Check if order key is valid. Set to default if not.
			if (!Enum.TryParse(query.PagingModel.orderBy, true, out W2SortOptions sortOption))
			{
				query.PagingModel.orderBy = W2SortOptions.Name.ToString();
			}
			// TryParse also accepts numeric strings such as "42" that name no member; this check
			// resets those.
			if (!Enum.IsDefined(typeof(W2SortOptions), sortOption))
			{
				query.PagingModel.orderBy = W2SortOptions.Name.ToString();
			}

			// 3. Check if status is valid. Set to default if not.
			if (!Enum.TryParse(query.PagingModel.status, true, out W2ShowOptions showOption) || query.PagingModel.status == "1") // 1 was the old # for All
			{
				query.PagingModel.status = W2ShowOptions.All.ToString();
			}
			// The same check for status, so a numeric string outside the enum also becomes All.
			if (!Enum.IsDefined(typeof(W2ShowOptions), showOption))
			{
				query.PagingModel.status = W2ShowOptions.All.ToString();
			}

			// 4. Run query with correct parameters
			var result = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery
			{
				PagingModel = query.PagingModel,
				CompanyId = query.CompanyId,
				EmployeeId = query.EmployeeId
			});

			return new W2CSearchSagaResult
			{
				W2Cs = result.W2Cs,
				Total = result.Total,
				PagingModel = query.PagingModel
			};
		}
	}

	public class W2CSearchSagaResult
	{
		public System.Collections.Generic.IList<Data.Entities.W2C> W2Cs { get; set; }
		public long Total { get; set; }
		public Models.W2.W2PagingModel PagingModel { get; set; }
	}
}
