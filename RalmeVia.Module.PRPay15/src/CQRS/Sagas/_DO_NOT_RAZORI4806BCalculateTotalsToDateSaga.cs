/*
 * Returns this year's per-contractor payment summations for a company. It reads the calendar year
 * bounds from the application record, collects the ids of the company's contractors, and queries
 * the summation reducer for the company over that date range. It keeps only rows whose contractor
 * is in that id list and whose withheld total is positive.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Reducers;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	public class I4806B1CalculateTotalsToDateSaga : ISaga
	{
		public string CompanyId { get; set; }
	}

	public class I4806B1CalculateTotalsToDateSagaHandler : SagaHandler<I4806B1CalculateTotalsToDateSaga, List<Payment_4806ABYearSumationReducer.Result>>
	{
		public override List<Payment_4806ABYearSumationReducer.Result> Handle(I4806B1CalculateTotalsToDateSaga saga)
		{
			var app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

			var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
			{
				CompanyId = saga.CompanyId
			});

			var contractorsIds = contractors.Contractors.Select(x => x.Id).ToList();

			var summations = Bus.Query<List<Payment_4806ABYearSumationReducer.Result>>(new Payment_4806ABYearSumationReducerQuery
			{
				CompanyId = saga.CompanyId,
				PayDateFrom = app.CalendarYearStart,
				PayDateTo = app.CalendarYearEnd
			});

			// In tests membership in the company's contractor id list. Rows with zero or negative
			// withholding are dropped, so contractors paid with nothing withheld do not appear.
			return summations.Where(x => x.ContractorId.In(contractorsIds) && x.WithheldTotal > 0).ToList();
		}
	}
}
