/*
 * Groups the inputs of a payroll report: the company, either one employee or a list of employees,
 * the payroll list and a separate totals record. The two filled constructors differ only in which
 * employee field they set.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Employee;
using RalmeVia.Module.PRPay22.Models.Payroll;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class PayrollReportModel
    {
        public PayrollReportModel() { }
        /// <summary>
        /// Sets Employee and leaves Employees null. The passed list is stored by reference, so
        /// later changes the caller makes to it show in this model.
        /// </summary>
        public PayrollReportModel(CompanyEditModel company, EmployeeEditModel employee, List<PayrollEditModel> payrolls)
        {
            this.Company = company;
            this.Employee = employee;
            this.Payrolls = payrolls;
        }
        /// <summary>
        /// Sets Employees and leaves Employee null; neither constructor sets PayrollTotals.
        /// </summary>
        public PayrollReportModel(CompanyEditModel company, List<EmployeeEditModel> employees, List<PayrollEditModel> payrolls)
        {
            this.Company = company;
            this.Employees = employees;
            this.Payrolls = payrolls;
        }

        public CompanyEditModel Company { get;set; }
        public EmployeeEditModel Employee { get;set; }

        public IList<EmployeeEditModel> Employees { get; set; }

        public IList<PayrollEditModel> Payrolls { get;set; }

        public PayrollEditModel PayrollTotals { get; set; }
    }
}
