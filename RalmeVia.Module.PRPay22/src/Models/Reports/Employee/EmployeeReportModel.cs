/*
 * Extends the employee edit model with that employee's payroll list and a separate totals record,
 * which nothing here derives from the list.
 */
using RalmeVia.Module.PRPay22.Models.Employee;
using RalmeVia.Module.PRPay22.Models.Payroll;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class EmployeeReportModel : EmployeeEditModel
    {
        public IList<PayrollEditModel> Payrolls { get;set; }
        public PayrollEditModel PayrollTotals { get; set; }
    }
}
