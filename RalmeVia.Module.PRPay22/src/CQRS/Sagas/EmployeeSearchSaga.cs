/*
 * Runs an employee search for one company in two steps over the bus. The paging model first goes
 * through UpdatePagingModelSaga for the employee entity. The updated model is then used for the
 * query and is returned with the employees found and their total count.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	public class EmployeeSearchSaga : ISaga
    {
        public string CompanyId { get; set; }
        public PagingModel PagingModel { get; set; }
    }

    public class EmployeeSearchSagaHandler : SagaHandler<EmployeeSearchSaga, EmployeeSearchSagaResult>
    {
        public override EmployeeSearchSagaResult Handle(EmployeeSearchSaga query)
        {
            // The paging model returned by the update replaces the caller's model on the saga
            // object itself. The query on the next line and the returned result therefore both
            // carry the updated paging values.
            query.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga { PagingModel = query.PagingModel, Entity = PagingEntity.Employee });
            var response = Bus.Query<EmployeeSearchQueryResult>(new EmployeeSearchQuery { CompanyId = query.CompanyId, PagingModel = query.PagingModel });
            return new EmployeeSearchSagaResult { Employees = response.Employees, Total = response.Total, PagingModel = query.PagingModel };
        }
    }

    public class EmployeeSearchSagaResult
    {
        public IList<Employee> Employees { get; set; }
        public int Total { get; set; }
        public PagingModel PagingModel { get; set; }
    }
}
