/*
 * Runs a paged employee search for one company. The handler passes the incoming paging model
 * through UpdatePagingModelSaga, tagged as the employee entity. It then queries with the model
 * that comes back and returns the page of employees, the total count and that same updated paging
 * model.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class EmployeeSearchSagaHandler : SagaHandler<EmployeeSearchSaga, EmployeeSearchSagaResult>
    {
        public override EmployeeSearchSagaResult Handle(EmployeeSearchSaga query)
        {
            // The model returned by UpdatePagingModelSaga replaces the caller's model before the
            // query runs, so the search and the returned result both use the updated settings.
            query.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga { PagingModel = query.PagingModel, Entity = PagingEntity.Employee });
            var result = Bus.Query<EmployeeSearchQueryResult>(new EmployeeSearchQuery { CompanyId = query.CompanyId, PagingModel = query.PagingModel });
            return new EmployeeSearchSagaResult
            {
                Employees = result.Employees,
                Total = result.Total,
                PagingModel = query.PagingModel
            };
        }
    }

    public class EmployeeSearchSaga : ISaga
    {
        public string CompanyId { get; set; }
        public PagingModel PagingModel { get; set; }
    }

    public class EmployeeSearchSagaResult
    {
        public IList<Employee> Employees { get; set; }
        public int Total { get; set; }
        public PagingModel PagingModel { get; set; }
    }
}
