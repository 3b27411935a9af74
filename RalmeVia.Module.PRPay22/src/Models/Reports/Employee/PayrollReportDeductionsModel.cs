/*
 * Holds one pay-date line of a payroll deductions report: company and employee name, pay date and
 * reference, the income amounts, each deduction, the totals and a limitation message. It declares
 * IPayrollReport. Compared with the annual summary model, it drops the exempt salary codes and
 * adds EmployeeName and LimitationMessage.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class PayrollReportDeductionsModel : IPayrollReport
    {
        public string CompanyName { get; set; }
        public string EmployeeName { get; set; }
        public string EIN { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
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
        /// <summary>
        /// A count of weeks, held as an int among decimal amounts.
        /// </summary>
        public int TotalWeeks { get; set; }
        public decimal OtherDeductions { get; set; }

        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }

        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }

        /// <summary>
        /// Free text that is null when no message was set.
        /// </summary>
        public string LimitationMessage { get; set; }
    }
}
