/*
 * Query message naming a company, an employee and a year for a payroll summation.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollYearSummationQuery : IQuery
    {
        public string CompanyId { set; get; }
        public string EmployeeId { set; get; }
        public int Year { set; get; }
    }
}
