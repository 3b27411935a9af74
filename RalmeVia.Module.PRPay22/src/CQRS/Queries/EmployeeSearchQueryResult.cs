/*
 * Pairs a list of Employee entities with a separate integer Total; nothing here ties Total to the
 * list's length.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeeSearchQueryResult
    {
        public IList<Employee> Employees { get; set; }
        public int Total { get; set; }
    }
}
