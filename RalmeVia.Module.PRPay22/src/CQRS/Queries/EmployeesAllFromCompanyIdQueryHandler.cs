/*
 * Returns all employees of one company, and adds inactive ones only when the query asks for them.
 * The employees are streamed from the Employee_Search index, and each one is stamped with the EIN
 * of the company document. Total is the number of employees returned, because there is no paging.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeesAllFromCompanyIdQuery : IQuery
    {
        public string CompanyId { get; set; }
        public bool IncludeInactives { get; set; }
    }

    public class EmployeesAllFromCompanyIdQueryHandler : QueryHandler<EmployeesAllFromCompanyIdQuery, EmployeesAllFromCompanyIdQueryResult>
    {
        private readonly IDocumentSession _session;

        public EmployeesAllFromCompanyIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override EmployeesAllFromCompanyIdQueryResult Handle(EmployeesAllFromCompanyIdQuery query)
        {
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The company document must exist, because its EIN is read below.
            var company = _session.Load<Company>(fullCompanyId);

            // The query is only built here. It runs when GetCollection streams it.
            var employeesQuery = _session.Query<Employee_Search.Result, Employee_Search>()
                .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                .Where(x => x.CompanyId == fullCompanyId)
                .If(!query.IncludeInactives, i => i.Where(x => !x.IsInactive))
                .As<Employee>().Distinct();

            var employees = GetCollection(employeesQuery, company.EIN);

            return new EmployeesAllFromCompanyIdQueryResult
            {
                Employees = employees,
                Total = employees.Count()
            };
        }

        /// <summary>
        /// Streaming returns every match without the page size limit of an ordinary query.
        /// </summary>
        private List<Employee> GetCollection(IQueryable<Employee> q, string companyEin)
        {
            var results = new List<Employee>();
            using (var enumerator = _session.Advanced.Stream(q))
            {
                while (enumerator.MoveNext())
                {
                    var employee = enumerator.Current.Document;

                    // This sets the EIN only on the in-memory object that is returned, and nothing
                    // here saves it.
                    employee.EIN = companyEin;

                    results.Add(employee);
                }
            }

            return results;
        }
    }

    public class EmployeesAllFromCompanyIdQueryResult
    {
        public IList<Employee> Employees { get; set; }

        public int Total { get; set; }
    }
}
