/*
 * Returns the company's year-to-date 480.30 payment totals from the 4806C year-summation reducer,
 * one result per contractor. The calendar-year range comes from the Application, and only the
 * company's current contractors are kept. Unlike the 480.6B.1 totals, rows are not filtered on the
 * amount withheld.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Reducers;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_30CalculateTotalsToDateSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class I480_30CalculateTotalsToDateSagaHandler : SagaHandler<I480_30CalculateTotalsToDateSaga, List<Payment_4806CYearSumationReducer.Result>>
    {
        public override List<Payment_4806CYearSumationReducer.Result> Handle(I480_30CalculateTotalsToDateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            var allContractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery()
            {
                CompanyId = saga.CompanyId
            });

            var contractorsIds = allContractors.Contractors.Select(x => x.Id).ToList();

            var reducer = Bus.Query<List<Payment_4806CYearSumationReducer.Result>>(new Payment_4806CYearSumationReducerQuery()
            {
                CompanyId = saga.CompanyId,
                PayDateFrom = application.CalendarYearStart,
                PayDateTo = application.CalendarYearEnd
            }).Where(x => x.ContractorId.In(contractorsIds)).ToList();

            return reducer;
        }
    }
}
