/*
 * Runs a paged payroll search filtered by company and employee. Unless BypassSavingParameters is
 * set, the incoming paging model is first sent through UpdatePagingModelSaga for the payroll
 * entity. It is then replaced by what that saga returns, so both the query and the result use the
 * updated model.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollSearchSaga : ISaga
    {
        public string EmployeeId { get; set; }

        public string CompanyId { get; set; }

        public PagingModel PagingModel { get; set; }

        public bool BypassSavingParameters { get; set; }
    }

    public class PayrollSearchSagaResult
    {
        public IList<Payroll> Payrolls { get; set; }


        public long Total { get; set; }

        public PagingModel PagingModel { get; set; }
    }

    public class PayrollSearchSagaHandler : SagaHandler<PayrollSearchSaga, PayrollSearchSagaResult>
    {
        public override PayrollSearchSagaResult Handle(PayrollSearchSaga query)
        {
            if (query.BypassSavingParameters == false)
            {
                // This overwrites the saga's own PagingModel property.
                query.PagingModel =
                    Bus.Execute<PagingModel>(new UpdatePagingModelSaga
                    {
                        PagingModel = query.PagingModel,
                        Entity = PagingEntity.Payroll
                    });
            }


            // The page of payrolls and its Total come straight from PayrollSearchQuery, and the
            // result echoes the paging model actually used.
            var queryResult = Bus.Query<PayrollSearchQueryResult>(new PayrollSearchQuery
            {
                CompanyId = query.CompanyId,
                EmployeeId = query.EmployeeId,
                PagingModel = query.PagingModel
            });

            return new PayrollSearchSagaResult
            {
                Payrolls = queryResult.Payrolls,
                Total = queryResult.Total,
                PagingModel = query.PagingModel
            };
        }
    }
}
