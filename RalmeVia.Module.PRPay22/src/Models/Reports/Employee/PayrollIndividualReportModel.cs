/*
 * Holds one employee's payroll line for an individual payroll report: company, pay date and
 * reference, employee identity, income amounts, deduction amounts and the resulting totals. It
 * declares IPayrollReport, so any members that interface requires must keep their names and types.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class PayrollIndividualReportModel : IPayrollReport
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }

        public string EmployeeId { get; set; }
        public string EmployeeNo { get; set; }
        public string SSN { get; set; }
        public string EmployeeName { get;set; }

        public bool IsLocked { get;set; }

        public decimal Wages { get;set; }
        public decimal Commissions { get;set; }
        public decimal Allowances { get;set; }
        public decimal Tips { get;set; }
        public decimal Other { get;set; }
        public decimal Taxable { get;set; }
        public decimal NonTaxable { get;set; }
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get;set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get;set; }
        public decimal SavingProgram { get; set; }
        public decimal Withholding { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal Medicare { get; set; }
        public decimal MedicarePlus { get; set; }
        public decimal FICA { get; set; }
        public decimal Disability { get; set; }
        public decimal Chauffeur { get; set; }
        /// <summary>
        /// An integer count, unlike the decimal amounts around it.
        /// </summary>
        public int TotalWeeks { get; set; }
        public decimal OtherDeductions { get; set; }

        public decimal CODA401K { get; set; }

        /// <summary>
        /// The exempt salary and its two codes are text, while Law324 holds an amount; nothing here
        /// links a code to the amount.
        /// </summary>
        public string ExemptSalary { get; set; }
        public string ExemptCodeA { get;set; }
        public string ExemptCodeB { get; set; }
        public decimal Law324 { get; set; }


        /// <summary>
        /// Stored as given: no code in this class sums the deductions or subtracts them from
        /// income, so whoever fills the row must keep the totals consistent.
        /// </summary>
        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }

        public bool IsInactive { get; set; }
    }
}
