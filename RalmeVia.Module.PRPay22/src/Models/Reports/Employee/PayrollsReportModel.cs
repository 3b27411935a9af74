/*
 * Groups a company with a list of employee report models, each carrying its own payrolls and
 * totals. The constructor stores the list reference as passed.
 */
using RalmeVia.Module.PRPay22.Models.Company;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class PayrollsReportModel
    {
        public PayrollsReportModel() { }
        public PayrollsReportModel(CompanyEditModel company, List<EmployeeReportModel> employees)
        {
            this.Company = company;
            this.Employees = employees;
        }

        public CompanyEditModel Company { get;set; }
        public IList<EmployeeReportModel> Employees { get; set; }
    }
}
