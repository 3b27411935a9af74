/*
 * One payroll report row for exempt salaries under Law 135. It implements IPayrollReport, so it
 * can be passed wherever that interface is expected. Earnings, exemptions, deductions and taxes
 * are separate decimals set by the caller; this type does not work out TotalDeductions or
 * NetIncome from them. TotalWeeks is an int. LimitationMessage carries text for the row.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class PayrollReportExemptSalariesLaw135Model : IPayrollReport
    {
        public string CompanyName { get; set; } 
        public string EmployeeName { get; set; }
        public string EIN { get; set; }
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public string EmployeeId { get; set; }
        /// <summary>
        /// Set by the caller; nothing in this type reads it.
        /// </summary>
        public bool IsLocked { get; set; }
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal OtherIncome { get; set; }
        public decimal ExemptSalaries { get; set; }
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
        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }
        public string LimitationMessage { get; set; }
    }
}
