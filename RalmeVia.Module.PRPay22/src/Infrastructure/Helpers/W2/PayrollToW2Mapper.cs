/*
 * Builds one employee's W-2 record from a payroll summary. Map feeds the summary into a
 * CalculateW2 chain, passing the application, company and employee to the steps that take them. It
 * then reads the resulting Total and copies those totals into a new W2Data, along with identity
 * fields and the employee's W2PR remuneration flags. The class holds no state, so each call
 * depends only on its four arguments.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2
{
    public class PayrollToW2Mapper
    {
        /// <summary>
        /// Precondition: employee and employee.W2PR must be non-null, since both are dereferenced
        /// without checks; payrollSummary is handed to the calculator as its starting data.
        /// </summary>
        public static W2Data Map(Application app, Company company, Employee employee, Payroll payrollSummary)
        {
            // The calls run in the written order, each on the object the previous one returned,
            // and only the final Total is kept. Moving or dropping a step therefore changes what
            // reaches W2Data, because nothing else from the chain is read.
            var total = new CalculateW2(payrollSummary)
                .AdjustCodaMaxAmounts(app, company)
                .ValidateBirthDateAndCodeE(app, employee)
                .CalculateWages(company, employee)
                .CalculateHaciendaTotal()
                .CalculateSocialSecurityWages(app, company, employee)
                .CalculateSocialSecurityTips()
                .CalculateMedicareWages(company, employee)
                .CalculateMedicareTax()
                .SplitExemptSalaryCodes(employee)
                .SplitEmployeeName(employee)
                .Total;

            // Names come from the calculated total rather than the employee, and the address falls
            // back to PhysicalAddress only when PostalAddress is null. Both uncollected tip tax
            // fields are set to zero whatever the input. Other fields are copied one to one, so a
            // field added to W2Data keeps its default unless it is assigned here.
            return new W2Data
            {
                EmployeeId = employee.Id,

                #region Employee Identification

                EmployeeFirstName = total.EmployeeName,
                EmployeeMiddleName = total.EmployeeMiddleName,
                EmployeeLastName = total.EmployeeLastName,
                EmployeeAddress = employee.PostalAddress ?? employee.PhysicalAddress,
                EmployeeNumber = employee.EmployeeNo,
                EmployeeSocialSecurity = employee.SSN,
                EmployeeLocation = employee.Location,
                EmployeeEmail = employee.Email,
                InactiveEmployee = employee.IsInactive,

                #endregion

                #region Box 14: Other

                // Non taxable
                HealthPlan = total.NonTaxable.HealthPlan,
                CharityContribution = total.NonTaxable.CharityContribution,
                Wages = total.Taxable.Wages,
                Commissions = total.Taxable.Commissions,
                Allowances = total.Taxable.Allowances,
                Tips = total.Taxable.Tips,
                Reimbursement = total.NonTaxable.Reimbursement,

                // Deductions
                Withholding = total.Deductions.Withholding,

                // Non taxable
                OtherRetirement = total.NonTaxable.OtherRetirement,

                // Informational
                CODA401K = total.Informational.CODA401K,
                Law324 = total.Informational.Law324,
                Law324A = total.Informational.Law324A,
                Law324B = total.Informational.Law324B,

                // Exempt
                ExemptSalaryCode = total.ExemptSalaryCode,
                ExemptSalaryCodeA = total.ExemptSalaryCodeA,
                ExemptSalaryCodeB = total.ExemptSalaryCodeB,
                SavingProgram = total.NonTaxable.SavingProgram,
                Total = total.HaciendaTotals,

                // Others
                SocialSecurity = total.Deductions.SocialSecurity,
                SocialSecurityWages = total.SocialSecurityWages,
                Medicare = total.MedicareTax,
                MedicareWages = total.MedicareWages,
                SSTips = total.SocialSecurityTips,
                UncollectedSSTaxTips = decimal.Zero,
                UncollectedMCTaxTips = decimal.Zero,
                EmployeeBirthDate = employee.BirthDate,

                #endregion

                RemunerationPayments = new W2RemunerationPayments()
                {
                    ServicesRenderedQualifiedPhysicianAct142017 = employee.W2PR.ServicesRenderedQualifiedPhysicianAct142017,
                    DomesticServices = employee.W2PR.DomesticServices,
                    ServicesRenderedInAgriculturalLabor = employee.W2PR.ServicesRenderedInAgriculturalLabor,
                    ServicesRenderedByMinisterOrMemberOfReligiousOrder = employee.W2PR.ServicesRenderedByMinisterOrMemberOfReligiousOrder,
                    HealthProfessionalsUnderCC2001 = employee.W2PR.HealthProfessionalsUnderCC2001,
                    DirectEmployment = employee.W2PR.DirectEmployment,
                    EIN = employee.W2PR.EIN,
                    HoursWorked = employee.W2PR.HoursWorked,
                    Others = employee.W2PR.Others,
                    OthersSelection = employee.W2PR.OthersSelection
                }
            };
        }
    }
}
