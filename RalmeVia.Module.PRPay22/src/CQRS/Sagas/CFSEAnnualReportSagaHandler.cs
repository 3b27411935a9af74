/*
 * Builds the annual CFSE assessment summary for one company. It loads all CFSE codes, the company,
 * every employee including inactive ones, and their payrolls paid between the saga's From and To
 * dates. For each employee with nonzero taxable pay, it totals the assessable payroll, leaving out
 * tips when a company preference asks for that, and tags the total with the employee's CFSE code.
 * The per-employee rows are then grouped by code, group, risk text and rate into one row per code,
 * each with an employee count and summed payroll.
 */
using System.Collections.Generic;
using System.Linq;

using simplyCQRS.Saga;

using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    using simplyCQRS;

    using RalmeVia.Module.PRPay22.CQRS.Queries;
    /// <summary>
    /// Result of the annual report, holding the grouped rows plus the overall count of employees
    /// that had assessable payroll.
    /// </summary>
    public class CFSEAnnualReportSagaResult
    {
        public IEnumerable<PayrollSubjectToAssessment> PayrollsSubjectToAssessment { get; set; }

        /// <summary>
        /// Equals the sum of the per-group NumberOfEmployees values, since each counted employee
        /// lands in exactly one group.
        /// </summary>
        public int NumberOfEmployees { get; set; }
    }
    
    public class CFSEAnnualReportSagaHandler : SagaHandler<CFSEAnnualReportSaga, CFSEAnnualReportSagaResult>
    {
        public override CFSEAnnualReportSagaResult Handle(CFSEAnnualReportSaga saga)
        {
            var CodesCFSE = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());
            var Company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            var employeesResult =
                Bus.Query<EmployeesAllFromCompanyIdQueryResult>(
                    new EmployeesAllFromCompanyIdQuery { CompanyId = saga.CompanyId, IncludeInactives = true });
            // These ids feed the payroll query, so only payrolls of this company's employees are
            // fetched.
            var employees = employeesResult.Employees.Select(x => x.Id).ToList();
            var payrollResponse = Bus.Query<PayrollsByEmployeesIdsByPayDateQueryResult>(new PayrollsByEmployeesIdsByPayDateQuery
                                         {
                                            CompanyId = saga.CompanyId,
                                            EmployeesIds = employees,
                                            PayDateFrom = saga.From, 
                                            PayDateTo = saga.To
                                         });
            
            var PayrollsSubjectToAssessment = new List<PayrollSubjectToAssessment>();
            var numberOfEmployees = 0;

            // Read once before the loop. When true, only Allowances, Commissions, Other and Wages
            // count toward the assessed payroll.
            bool excludeTips = Company.Preferences.Payroll.DoNotIncludeTipsCFSE;
            foreach (var employee in employeesResult.Employees)
            {
                var employeeCalculation = payrollResponse.Payrolls.Where(a => a.EmployeeId == employee.Id && a.Taxable.Sum() != 0);
                // This check uses the full Taxable.Sum(), so an employee can pass here and still
                // be dropped at the FinalPayroll check below. For example, with tips excluded,
                // payrolls whose Sum() is 300 but whose four counted fields total 0 give a
                // FinalPayroll of 0.
                if (employeeCalculation.Sum(s => s.Taxable.Sum()) != 0)
                {
                    var FinalPayroll = 0m;
                    if(excludeTips)
                    {
                        FinalPayroll = employeeCalculation.Sum(p => p.Taxable.Allowances + p.Taxable.Commissions + p.Taxable.Other + p.Taxable.Wages);
                    }
                    else
                    {
                        FinalPayroll = employeeCalculation.Sum(p => p.Taxable.Sum());
                    }
                    if (FinalPayroll != 0)
                    {
                        var empCode = new CodesCFSE();
                        if (employee.CategoryCFSEId != null)
                        {
                            // Codes are stored as strings and matched by parsing each one to int,
                            // so every Code must be numeric or the lookup throws. A null or
                            // unmatched category falls back to an empty CodesCFSE.
                            empCode = CodesCFSE.FirstOrDefault(c => int.Parse(c.Code) == employee.CategoryCFSEId.Value)
                                      ?? new CodesCFSE();
                        }

                        var codes = new PayrollSubjectToAssessment
                                    {
                                        Code = empCode.Code,
                                        Group = empCode.Group,
                                        Rate = empCode.Rate,
                                        Risks = string.IsNullOrEmpty(empCode.Spanish) ?
                                                "Sin Código (o Inválido) / No Code (or Invalid)" :
                                                string.Format("{0} / {1}", empCode.Spanish, empCode.English),
                                        FinalPayroll = FinalPayroll
                                    };
                        PayrollsSubjectToAssessment.Add(codes);
                        numberOfEmployees++;
                    }
                }
            }



            // Employees without a matching code share the fixed no-code label and the empty code's
            // fields, so they collapse into one group. The query is deferred LINQ, so the grouping
            // runs when the caller enumerates the result, and runs again on each enumeration.
            var response = PayrollsSubjectToAssessment.GroupBy(c => new { c.Code, c.Group, c.Risks, c.Rate })
                                              .Select(g => new PayrollSubjectToAssessment
                                                           {
                                                               Code = g.Key.Code,
                                                               Group = g.Key.Group,
                                                               Risks = g.Key.Risks,
                                                               Rate = g.Key.Rate,
                                                               NumberOfEmployees = g.Count(),
                                                               FinalPayroll = g.Sum(x => x.FinalPayroll)
                                                           });
            return new CFSEAnnualReportSagaResult { PayrollsSubjectToAssessment = response, NumberOfEmployees = numberOfEmployees };
        }
    }
}
