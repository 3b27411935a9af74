/*
 * Finds a company's employees whose W2PR_ExemptCode is null or empty, then keeps only those with
 * at least one payroll whose Informational_Law324 is above zero. All candidates are loaded first
 * through paged index queries. Then one more query runs for each candidate.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeesWithoutExemptSalaryCodeQuery : IQuery
    {
        public string CompanyId { get; set; }
    }
    public class EmployeesWithoutExemptSalaryCodeQueryHandler : QueryHandler<EmployeesWithoutExemptSalaryCodeQuery, List<Employee>>
    {
        private readonly IDocumentSession _session;

        public EmployeesWithoutExemptSalaryCodeQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Handle sends one payroll query per candidate employee on top of the paging queries,
            // so the session's default request cap would be exceeded for larger companies.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override List<Employee> Handle(EmployeesWithoutExemptSalaryCodeQuery query)
        {
            // Turns the caller's id into the full document id stored on the index entries.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var employees = GetEmployeesWithoutExemptCode(companyId);
            var result = new List<Employee>(employees.Count);

            foreach (var employee in employees)
            {
                var employeeId = employee.Id;

                // Take(1) with FirstOrDefault only tests whether a match exists; it yields null
                // when none does.
                var exemptPayroll = _session
                    .Query<Payroll_Search.Result, Payroll_Search>()
                    .Where(x => x.CompanyId == companyId && x.EmployeeId == employeeId && x.Informational_Law324 > 0)
                    .Take(1)
                    .FirstOrDefault();

                if (exemptPayroll != null)
                {
                    result.Add(employee);
                }
            }

            return result;
        }


        /// <summary>
        /// Pages through Employee_Search in blocks of 1024 until a block comes back short. For
        /// example, 2500 matches give blocks of 1024, 1024 and 452, and the loop then stops. With
        /// exactly 2048 matches, a third query returns 0 rows and ends the loop.
        /// </summary>
        private List<Employee> GetEmployeesWithoutExemptCode(string companyId)
        {
            RavenQueryStatistics stats;
            int page = 0;
            int skippedResults = 0;
            var employees = new List<Employee>();
            List<Employee> result;
            do
            {
                 result = _session
                    .Query<Employee_Search.Result, Employee_Search>()
                    .Customize(c => c.WaitForNonStaleResults())
                    .Statistics(out stats)
                    .Where(x => x.CompanyId == companyId && 
                    (x.W2PR_ExemptCode == null || x.W2PR_ExemptCode == ""))
                    .Skip(page * 1024 + skippedResults)
                    .Take(1024)
                    .As<Employee>()
                    .ToList();
                // RavenDB reports index entries it skipped while paging, such as duplicates.
                // Adding them to the next Skip keeps later pages from overlapping earlier ones.
                skippedResults += stats.SkippedResults;
                page++;

                employees.AddRange(result);
            }
            while (result.Count == 1024);

            return employees;
        }
    }
}
