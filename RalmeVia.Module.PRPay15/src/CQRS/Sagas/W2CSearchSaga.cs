/*
 * Runs a paged search for W2C forms of one company and employee after normalizing the paging model
 * that came with the request. Unless BypassSavingParameters is set, it settles the page size and
 * writes it back to the Application record, so later searches open with the same size. It then
 * resets sort and status values that do not name a defined option to Name and All, sends
 * W2CSearchQuery, and returns the forms, the total and the adjusted paging model. PagingModel must
 * be non-null because it is read and changed throughout.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Config;
using RalmeVia.Config.Helpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Commands;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Models;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class W2CSearchSaga: ISaga
    {
        public string EmployeeId { get; set; }
        public string CompanyId { get; set; }
        public W2PagingModel PagingModel { get; set; }
		  public bool BypassSavingParameters { get; set; }
    }

    public class W2CSearchSagaResult
    {
        public IList<W2C> W2Cs { get; set; }
        public long Total { get; set; }
        public W2PagingModel PagingModel { get; set; }
    }

    public class W2CSearchSagaHandler : SagaHandler<W2CSearchSaga, W2CSearchSagaResult>
    {
        public override W2CSearchSagaResult Handle(W2CSearchSaga query)
        {
			if (!query.BypassSavingParameters)
			{
				var app = Bus.Query<Application>(new ApplicationQuery());
				// A requested size wins; otherwise the stored W2CToShow is used, and 4 when
				// nothing is stored. Examples: request 0 with stored 0 gives 4, request 0 with
				// stored 10 gives 10, and request 25 gives 25, which is then saved.
				query.PagingModel.pageSize = query.PagingModel.pageSize == 0
														  ? (app.W2CToShow == 0 ? 4 : app.W2CToShow)
														  : query.PagingModel.pageSize;
				app.W2CToShow = query.PagingModel.pageSize;
				Bus.Send(new ApplicationUpdateCommand
				{
					Application = app
				});
			}

			W2SortOptions orderBy;
            if (!Enum.TryParse(query.PagingModel.orderBy, true, out orderBy))
                query.PagingModel.orderBy = W2SortOptions.Name.ToString();
            // TryParse also accepts numeric text such as "7" that names no member, so this second
            // check catches values that parsed but are not defined.
            if (!Enum.IsDefined(typeof(W2SortOptions), orderBy))
                query.PagingModel.orderBy = W2SortOptions.Name.ToString();

            W2ShowOptions showOption;
            // A status of "1" is forced to All even though it parses as a number.
            if (!Enum.TryParse(query.PagingModel.status, true, out showOption) || query.PagingModel.status == "1")
                query.PagingModel.status = W2ShowOptions.All.ToString();
            if (!Enum.IsDefined(typeof(W2ShowOptions), showOption))
                query.PagingModel.status = W2ShowOptions.All.ToString();

            var response = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery
            {
                CompanyId = query.CompanyId,
                EmployeeId = query.EmployeeId,
                PagingModel = query.PagingModel
            });

            // The same PagingModel instance changed above is returned, so the caller sees the
            // corrected page size, sort and status.
            return new W2CSearchSagaResult
            {
                W2Cs = response.W2Cs,
                Total = response.Total,
                PagingModel = query.PagingModel
            };
        }
    }
}
