/*
 * Returns the company's year-to-date 480.6B.1 payment totals, one reducer result per contractor.
 * It first asks the bus for the Application to get the calendar-year range, then collects the
 * company's contractor ids, and then runs the year-summation reducer query for that range.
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
    public class I4806B1CalculateTotalsToDateSaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class I4806B1CalculateTotalsToDateSagaHandler : SagaHandler<I4806B1CalculateTotalsToDateSaga, List<Payment_4806ABYearSumationReducer.Result>>
    {
        public override List<Payment_4806ABYearSumationReducer.Result> Handle(I4806B1CalculateTotalsToDateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());

            var allContractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery()
            {
                CompanyId = saga.CompanyId
            });

            var contractorsIds = allContractors.Contractors.Select(x => x.Id).ToList();

            var reducer = Bus.Query<List<Payment_4806ABYearSumationReducer.Result>>(new Payment_4806ABYearSumationReducerQuery()
            {
                CompanyId = saga.CompanyId,
                PayDateFrom = application.CalendarYearStart,
                PayDateTo = application.CalendarYearEnd
            }).Where(x => x.ContractorId.In(contractorsIds) && x.WithheldTotal > 0).ToList();

            return reducer;
        }
    }
}
