/*
 * Returns the 4806C payment summations for a company's contractors over the application's current
 * calendar year. It fetches the year bounds, the company's contractor ids and the reducer results
 * for that range, then filters the results in memory to contractors of the company. Unlike the
 * 4806B variant, it applies no withholding filter.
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
	public class I480_30CalculateTotalsToDateSaga : ISaga
	{
		public string CompanyId { get; set; }
	}
	
	public class I480_30CalculateTotalsToDateSagaHandler : SagaHandler<I480_30CalculateTotalsToDateSaga, List<Payment_4806CYearSumationReducer.Result>>
	{
		public override List<Payment_4806CYearSumationReducer.Result> Handle(I480_30CalculateTotalsToDateSaga saga)
		{
			var app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

			var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
			{
				CompanyId = saga.CompanyId
			});

			var contractorsIds = contractors.Contractors.Select(x => x.Id).ToList();

			var summations = Bus.Query<List<Payment_4806CYearSumationReducer.Result>>(new Payment_4806CYearSumationReducerQuery
			{
				CompanyId = saga.CompanyId,
				PayDateFrom = app.CalendarYearStart,
				PayDateTo = app.CalendarYearEnd
			});

			// Only contractor membership is checked, so rows with zero totals are kept.
			return summations.Where(x => x.ContractorId.In(contractorsIds)).ToList();
		}
	}
}
