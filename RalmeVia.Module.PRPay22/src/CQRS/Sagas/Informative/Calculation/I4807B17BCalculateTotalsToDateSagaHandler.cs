/*
 * Returns a company's per-contractor payment totals for the application's calendar year, limited
 * to the company's current contractors. It runs three bus queries in order: the application
 * settings for the year bounds, the company's contractors, then the summed payments.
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
    public class I4807B17BCalculateTotalsToDateSagaHandler :
        SagaHandler<I4807B17BCalculateTotalsToDateSaga, List<Payment_4807BYearSumationReducer.Result>>
    {
        public override List<Payment_4807BYearSumationReducer.Result> Handle(I4807B17BCalculateTotalsToDateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = saga.CompanyId,
                });

            var contractorsIds = contractors.Contractors.Select(x => x.Id).ToList();

            // The pay-date window is CalendarYearStart to CalendarYearEnd; unlike the
            // withheld-filtered variant, every summed row is kept when its ContractorId is in
            // contractorsIds, and none are kept if that list is empty.
            return Bus.Query<List<Payment_4807BYearSumationReducer.Result>>(new Payment_4807BYearSumationReducerQuery
            {
                CompanyId = saga.CompanyId,
                PayDateFrom = application.CalendarYearStart,
                PayDateTo = application.CalendarYearEnd
            }).Where(x => x.ContractorId.In(contractorsIds)).ToList();
        }
    }
}
