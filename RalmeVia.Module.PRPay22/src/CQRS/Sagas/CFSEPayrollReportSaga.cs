/*
 * Produces the detailed CFSE payroll report lines for one company over a pay-date range. The
 * handler loads the company, all CFSE codes, every employee including inactive ones, and their
 * payrolls paid between From and To. Each employee with nonzero taxable pay first gets four
 * placeholder rows with an empty taxable record. These are followed by one row per payroll,
 * carrying the assessable amount and the same amount repeated in the column for its calendar
 * quarter. Employees with no taxable pay in the range produce no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Reports;
using NLog;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    using simplyCQRS;

    /// <summary>
    /// Input for the detailed report; From and To bound the pay dates of the payrolls included.
    /// </summary>
    public class CFSEPayrollReportSaga : ISaga
    {
        /// <summary>
        /// String Company ID
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// PayDate From
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// PayDate To
        /// </summary>
        public DateTime To { get; set; }
    }

    /// <summary>
    /// A flat list of report rows: each employee's placeholders and payroll rows appear together,
    /// in employee order.
    /// </summary>
    public class CFSEPayrollReportSagaResult
    {
        public IEnumerable<CFSEPayrollReportModel> CfsePayrollReport { get; set; }
    }

    public class CFSEPayrollReportSagaHandler : SagaHandler<CFSEPayrollReportSaga, CFSEPayrollReportSagaResult>
    {
        public override CFSEPayrollReportSagaResult Handle(CFSEPayrollReportSaga saga)
        {
            var empresa = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            var codesCFSE = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());
            // IncludeInactives is set so that employees who are no longer active still have their
            // payrolls in the range reported.
            var employeesResult =
                Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery
                {
                    CompanyId = saga.CompanyId,
                    IncludeInactives = true
                });

            var employees = employeesResult.Employees.Select(x => x.Id).ToList();

            var payrollResponse = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(
                    new PayrollsByEmployeesIdsByPayDateQuery
                    {
                        CompanyId = saga.CompanyId,
                        EmployeesIds = employees,
                        PayDateFrom = saga.From,
                        PayDateTo = saga.To
                    });

            var response = new List<CFSEPayrollReportModel>();

            foreach (var employee in employeesResult.Employees)
            {
                var employeeCalculation = payrollResponse.Payrolls.Where(a => a.EmployeeId == employee.Id && a.Taxable.Sum() != 0);
                // Skips employees whose filtered payrolls sum to zero, so they get neither
                // placeholder rows nor payroll rows.
                if (employeeCalculation.Sum(s => s.Taxable.Sum()) == 0)
                {
                    continue;
                }
                var empCode = new CodesCFSE();
                if (employee.CategoryCFSEId != null)
                {
                    // Same lookup as the annual report: each Code is parsed to int to match
                    // CategoryCFSEId. A null or unmatched category yields an empty CodesCFSE,
                    // which gets the bilingual no-code label below.
                    empCode = codesCFSE.FirstOrDefault(c => int.Parse(c.Code) == employee.CategoryCFSEId.Value)
                              ?? new CodesCFSE();
                }
                
                // The four placeholders are spaced three months apart starting at From, not
                // aligned to calendar quarters; with a From of March 15 they are dated March 15,
                // June 15, September 15 and December 15. Their Taxable is the Sum() of a new
                // PayrollTaxable, and their quarter columns are left unset. EmployeeName is
                // "LastName, FirstName MiddleName" when SecondLastName is empty, and "LastName
                // SecondLastName, FirstName MiddleName" otherwise.
                new List<Payroll>
                {
                    new Payroll { PayDate = saga.From, Taxable = new PayrollTaxable() },
                    new Payroll { PayDate = saga.From.AddMonths(3), Taxable = new PayrollTaxable() },
                    new Payroll { PayDate = saga.From.AddMonths(6), Taxable = new PayrollTaxable() },
                    new Payroll { PayDate = saga.From.AddMonths(9), Taxable = new PayrollTaxable() },
                }.ForEach(p => response.Add(new CFSEPayrollReportModel
                                            {
                                                EIN = empresa.EIN,
                                                CompanyName = empresa.Name,
                                                EmployeeNo = employee.EmployeeNo,
                                                SSN = employee.SSN,
                                                EmployeeName = string.IsNullOrEmpty(employee.SecondLastName) ?
                                                               string.Format("{0}, {1} {2}", employee.LastName, employee.FirstName, employee.MiddleName) :
                                                               string.Format("{0} {1}, {2} {3}", employee.LastName, employee.SecondLastName, employee.FirstName, employee.MiddleName),
                                                CFSEGroup = empCode.Group,
                                                CFSECode = empCode.Code,
                                                CFSE = string.IsNullOrEmpty(empCode.Spanish) ?
                                                       "Sin Código (o Inválido) / No Code (or Invalid)" :
                                                       string.Format("{0} / {1}", empCode.Spanish, empCode.English),
                                                CFSERate = empCode.Rate,
                                                PayDate = p.PayDate,
                                                Taxable = p.Taxable.Sum()
                                            }));

                // Same filter as above, materialized once; payrolls whose Sum() is zero are left
                // out even when the employee has other pay.
                var payrollsCalculation = payrollResponse.Payrolls.Where(a => a.EmployeeId == employee.Id && a.Taxable.Sum() != 0).ToList();

                // The company preference is re-read for each employee. When true, only Allowances,
                // Commissions, Other and Wages count, while the placeholder rows always use the
                // full Sum().
                bool excludeTips = empresa.Preferences.Payroll.DoNotIncludeTipsCFSE;

                foreach (var payroll in payrollsCalculation)
                {
                    var taxable = 0m;
                    if(excludeTips)
                    {
                        taxable = payroll.Taxable.Allowances + payroll.Taxable.Commissions + payroll.Taxable.Other + payroll.Taxable.Wages;
                    }
                    else
                    {
                        taxable = payroll.Taxable.Sum();
                    }

                    // Identity and code fields are built exactly as for the placeholder rows. The
                    // quarter columns place the amount by the calendar month of PayDate: months
                    // 1-3 go to Q1, 4-6 to Q2, 7-9 to Q3 and 10-12 to Q4. For example, a payroll
                    // paid in May with taxable 1,200 has TaxableQ2 of 1,200 and 0 in the other
                    // three.
                    response.Add(new CFSEPayrollReportModel
                        {
                            EIN = empresa.EIN,
                            CompanyName = empresa.Name,
                            EmployeeNo = employee.EmployeeNo,
                            SSN = employee.SSN,
                            EmployeeName = string.IsNullOrEmpty(employee.SecondLastName) ?
                                string.Format("{0}, {1} {2}", employee.LastName, employee.FirstName, employee.MiddleName) :
                                string.Format("{0} {1}, {2} {3}", employee.LastName, employee.SecondLastName, employee.FirstName, employee.MiddleName),
                            CFSEGroup = empCode.Group,
                            CFSECode = empCode.Code,
                            CFSE = string.IsNullOrEmpty(empCode.Spanish) ?
                                "Sin Código (o Inválido) / No Code (or Invalid)" :
                                string.Format("{0} / {1}", empCode.Spanish, empCode.English),
                            CFSERate = empCode.Rate,
                            PayDate = payroll.PayDate,
                            Taxable = taxable,
                            TaxableQ1 = payroll.PayDate.Month <= 3 ? taxable : 0,
                            TaxableQ2 = payroll.PayDate.Month > 6 || payroll.PayDate.Month < 4 ? 0 : taxable,
                            TaxableQ3 = payroll.PayDate.Month > 9 || payroll.PayDate.Month < 7 ? 0 : taxable,
                            TaxableQ4 = payroll.PayDate.Month > 12 || payroll.PayDate.Month < 10 ? 0 : taxable,
                        });
                }
            }
            

            // Rows are returned in the order they were added; no sorting or grouping is applied
            // here.
            return new CFSEPayrollReportSagaResult { CfsePayrollReport = response };
        }
    }
}
