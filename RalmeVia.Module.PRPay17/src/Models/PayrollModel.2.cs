/*
 * Shapes payroll data for reports. Two flat row types carry one pay record's identity plus decimal
 * income, deduction and net amounts, one for individual reports and one for annual summaries.
 * Three container types group the edit models: a company with one or many employees and their
 * payrolls, or a company with employees that each carry their own payroll list and totals. No
 * member computes anything, and every total and net figure is stored as set.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Models;

#endregion

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Besides the amounts, it carries the employee number, SSN, name and an inactive flag, which
    /// the annual-summary row lacks. It has no Unemployment amount.
    /// </summary>
    public class PayrollIndividualReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public string EmployeeId { get; set; }
        public string EmployeeNo { get; set; }
        public string SSN { get; set; }
        public string EmployeeName { get; set; }
        public bool IsLocked { get; set; }
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal Other { get; set; }
        public decimal Taxable { get; set; }
        public decimal NonTaxable { get; set; }
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal SavingProgram { get; set; }
        public decimal Withholding { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal Medicare { get; set; }
        public decimal MedicarePlus { get; set; }
        public decimal FICA { get; set; }
        public decimal Disability { get; set; }
        public decimal Chauffeur { get; set; }
        public int TotalWeeks { get; set; }
        public decimal OtherDeductions { get; set; }
        public decimal CODA401K { get; set; }
        /// <summary>
        /// A string among decimal amounts, so it cannot take part in decimal arithmetic without
        /// conversion.
        /// </summary>
        public string ExemptSalary { get; set; }
        public decimal Law324 { get; set; }
        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }
        public bool IsInactive { get; set; }
    }

    /// <summary>
    /// Has both OtherIncome and Other, plus Unemployment, which the individual row does not.
    /// </summary>
    public class PayrollReportAnnualSummaryModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public string EmployeeId { get; set; }
        public bool IsLocked { get; set; }
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal OtherIncome { get; set; }
        public decimal Taxable { get; set; }
        public decimal NonTaxable { get; set; }
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal SavingProgram { get; set; }
        public decimal Other { get; set; }
        public decimal Withholding { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal Medicare { get; set; }
        public decimal MedicarePlus { get; set; }
        public decimal FICA { get; set; }
        public decimal Disability { get; set; }
        public decimal Unemployment { get; set; }
        public decimal Chauffeur { get; set; }
        public int TotalWeeks { get; set; }
        public decimal OtherDeductions { get; set; }
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
        public string ExemptSalary { get; set; }
        /// <summary>
        /// TotalDeductions and NetIncome are plain stored values, and nothing here derives them
        /// from the deduction fields or the income lines.
        /// </summary>
        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }
    }

    public class PayrollReportModel
    {
        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public PayrollReportModel()
        {

        }

        /// <summary>
        /// Single-employee form, in which Employees stays null. The list is assigned, not copied,
        /// so later changes by the caller show through. PayrollTotals is left null by either
        /// constructor.
        /// </summary>
        public PayrollReportModel( CompanyEditModel company, EmployeeEditModel employee, List<PayrollEditModel> payrolls )
        {
            Company = company;
            Employee = employee;
            Payrolls = payrolls;
        }

        /// <summary>
        /// Many-employee form, in which Employee stays null, so readers must check which of the two
        /// was set.
        /// </summary>
        public PayrollReportModel( CompanyEditModel company, List<EmployeeEditModel> employees, List<PayrollEditModel> payrolls )
        {
            Company = company;
            Employees = employees;
            Payrolls = payrolls;
        }

        public CompanyEditModel Company { get; set; }
        public EmployeeEditModel Employee { get; set; }
        public IList<EmployeeEditModel> Employees { get; set; }
        public IList<PayrollEditModel> Payrolls { get; set; }
        /// <summary>
        /// Never set by a constructor, so it stays null until assigned.
        /// </summary>
        public PayrollEditModel PayrollTotals { get; set; }
    }

    public class PayrollsReportModel
    {
        public PayrollsReportModel()
        {

        }

        /// <summary>
        /// Employees is assigned as passed, not copied.
        /// </summary>
        public PayrollsReportModel( CompanyEditModel company, List<EmployeeReportModel> employees )
        {
            Company = company;
            Employees = employees;
        }

        public CompanyEditModel Company { get; set; }
        public IList<EmployeeReportModel> Employees { get; set; }
    }

    /// <summary>
    /// Inherits every employee field and adds that employee's own payroll list and totals, so one
    /// report can nest payrolls per employee instead of sharing one list.
    /// </summary>
    public class EmployeeReportModel : EmployeeEditModel
    {
        public IList<PayrollEditModel> Payrolls { get; set; }
        public PayrollEditModel PayrollTotals { get; set; }
    }
}
