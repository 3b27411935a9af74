/*
 * Turns one employee's payroll summary into the W2Data record for a W2 form. A CalculateW2 chain,
 * fed the application, company and employee, derives the wage, tax and name values, and the record
 * combines those with identity and contact fields read straight from the employee.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;

namespace RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2
{
    public class PayrollToW2Mapper
    {
        public static W2Data Map(Application app, Company company, Employee employee,
                                              Payroll payrollSummary)
        {
            // The steps run in the written order, each called on what the previous one returned,
            // and Total is read only after the last step, so any new step belongs in the chain
            // before Total.
            CalculateW2Result result =
                new CalculateW2(payrollSummary)
                    .AdjustCodaMaxAmounts(app, company)
                    .ValidateBirthDateAndCodeE(app, employee)
                    .CalculateWages(company, employee)
                    .CalculateHaciendaTotal()
                    .CalculateSocialSecurityWages(app, company, employee)
                    .CalculateSocialSecurityTips()
                    .CalculateMedicareWages(company, employee)
                    .CalculateMedicareTax()
                    .SplitExemptSalaryCodes(employee)
                    .SplitEmployeeName(employee).Total;

            // Names come from the calculation result rather than the employee, so the split done
            // by SplitEmployeeName decides them; the physical address is used only when the postal
            // address is null, Law324A takes ExemptSalaryA, and both uncollected-tips amounts are
            // always zero.
            return new W2Data
                {
                    EmployeeId = employee.Id,
                    EmployeeFirstName = result.EmployeeName,
                    EmployeeMiddleName = result.EmployeeMiddleName,
                    EmployeeLastName = result.EmployeeLastName,
                    EmployeeAddress = employee.PostalAddress ?? employee.PhysicalAddress,

                    EmployeeNumber = employee.EmployeeNo,
                    EmployeeSocialSecurity = employee.SSN,
                    EmployeeLocation = employee.Location,
                    EmployeeEmail = employee.Email,
                    InactiveEmployee = employee.IsInactive,

                    HealthPlan = result.NonTaxable.HealthPlan,
                    CharityContribution = result.NonTaxable.CharityContribution,
                    Wages = result.Taxable.Wages,
                    Commissions = result.Taxable.Commissions,
                    Allowances = result.Taxable.Allowances,
                    Tips = result.Taxable.Tips,
                    Reimbursement = result.NonTaxable.Reimbursement,
                    Withholding = result.Deductions.Withholding,
                    OtherRetirement = result.NonTaxable.OtherRetirement,
                    CODA401K = result.Informational.CODA401K,
                    Law324 = result.Informational.Law324,
                    Law324A = result.ExemptSalaryA,
                    ExemptSalaryCode = result.ExemptSalaryCode,
                    ExemptSalaryCodeA = result.ExemptSalaryCodeA,
                    SavingProgram = result.NonTaxable.SavingProgram,
                    Total = result.HaciendaTotals,
                    SocialSecurity = result.Deductions.SocialSecurity,
                    SocialSecurityWages = result.SocialSecurityWages,
                    Medicare = result.MedicareTax,
                    MedicareWages = result.MedicareWages,
                    SSTips = result.SocialSecurityTips,
                    UncollectedSSTaxTips = decimal.Zero,
                    UncollectedMCTaxTips = decimal.Zero,
                    EmployeeBirthDate = employee.BirthDate
                };
        }
    }
}
