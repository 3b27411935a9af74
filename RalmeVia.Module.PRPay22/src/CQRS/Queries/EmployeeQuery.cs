/*
 * Query naming the employee document to load by its id.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeeQuery : IQuery
    {
        public string EmployeeId { get; set; }
    }
}
