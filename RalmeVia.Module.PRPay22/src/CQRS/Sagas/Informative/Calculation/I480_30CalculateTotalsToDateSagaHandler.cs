/*
 * Gathers a company's summed payments per contractor for the application's calendar year, limited
 * to its listed contractors. The handler queries application settings, the contractor list and
 * then the reducer totals over the bus in that order.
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
    public class I480_30CalculateTotalsToDateSagaHandler :
        SagaHandler<I480_30CalculateTotalsToDateSaga, List<Payment_4806CYearSumationReducer.Result>>
    {
        public override List<Payment_4806CYearSumationReducer.Result> Handle(I480_30CalculateTotalsToDateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = saga.CompanyId,
                });

            var contractorsIds = contractors.Contractors.Select(x => x.Id).ToList();

            // Payments are summed between CalendarYearStart and CalendarYearEnd; a row survives
            // only if its ContractorId is in contractorsIds, so with no contractors the returned
            // list is empty.
            return Bus.Query<List<Payment_4806CYearSumationReducer.Result>>(new Payment_4806CYearSumationReducerQuery
            {
                CompanyId = saga.CompanyId,
                PayDateFrom = application.CalendarYearStart,
                PayDateTo = application.CalendarYearEnd
            }).Where(x => x.ContractorId.In(contractorsIds)).ToList();
        }
    }
}
