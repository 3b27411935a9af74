using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    /// <summary>
    /// A payroll row of an employee report: its pay date places it in a month of the period
    /// (PayrollsReports adds filler rows for the months without one).
    /// </summary>
    public interface IPayrollReport
    {
        DateTime PayDate { get; }
    }
}
