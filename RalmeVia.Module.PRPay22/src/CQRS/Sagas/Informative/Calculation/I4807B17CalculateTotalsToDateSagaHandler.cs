/*
 * Produces a company's summed payments per contractor for the application's calendar year,
 * restricted to contractors still listed for that company. Settings, the contractor list and the
 * reducer totals are fetched over the bus in that order.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation
{
    public class I4807B17CalculateTotalsToDateSagaHandler :
        SagaHandler<I4807B17CalculateTotalsToDateSaga, List<Payment_4807YearSumationReducer.Result>>
    {
        public override List<Payment_4807YearSumationReducer.Result> Handle(I4807B17CalculateTotalsToDateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = saga.CompanyId,
                });

            var contractorsIds = contractors.Contractors.Select(x => x.Id).ToList();

            // Totals are bounded by the application's CalendarYearStart and CalendarYearEnd; the
            // Where keeps a row only when its ContractorId appears in contractorsIds, so an empty
            // contractor list gives an empty result.
            return Bus.Query<List<Payment_4807YearSumationReducer.Result>>(new Payment_4807YearSumationReducerQuery
            {
                CompanyId = saga.CompanyId,
                PayDateFrom = application.CalendarYearStart,
                PayDateTo = application.CalendarYearEnd
            }).Where(x => x.ContractorId.In(contractorsIds)).ToList();
        }
    }
}
