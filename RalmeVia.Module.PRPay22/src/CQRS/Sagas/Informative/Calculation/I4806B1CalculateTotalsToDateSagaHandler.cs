/*
 * Returns a company's per-contractor payment totals for the application's calendar year, kept only
 * for the company's contractors and only where something was withheld. It runs three bus queries
 * in order: the application settings for the year bounds, the company's contractors, then the
 * summed payments.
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
    public class I4806B1CalculateTotalsToDateSagaHandler :
        SagaHandler<I4806B1CalculateTotalsToDateSaga, List<Payment_4806ABYearSumationReducer.Result>>
    {
        public override List<Payment_4806ABYearSumationReducer.Result> Handle(I4806B1CalculateTotalsToDateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = saga.CompanyId,
                });

            var contractorsIds = contractors.Contractors.Select(x => x.Id).ToList();

            // The year bounds come from CalendarYearStart and CalendarYearEnd; rows for ids
            // outside contractorsIds are dropped (all rows if the company has no contractors), and
            // so are rows with WithheldTotal zero or negative.
            return Bus.Query<List<Payment_4806ABYearSumationReducer.Result>>(new Payment_4806ABYearSumationReducerQuery
            {
                CompanyId = saga.CompanyId,
                PayDateFrom = application.CalendarYearStart,
                PayDateTo = application.CalendarYearEnd
            }).Where(x => x.ContractorId.In(contractorsIds) && x.WithheldTotal > 0.0M).ToList();
        }
    }
}
