/*
 * Holds one pay-date line of an annual payroll summary: company, pay date and reference, employee
 * id and lock flag, income amounts, deductions, exempt codes and totals. It declares
 * IPayrollReport. Unlike the individual model, it has no employee name, number or SSN, but it adds
 * OtherIncome and Unemployment.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class PayrollReportAnnualSummaryModel : IPayrollReport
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
        /// <summary>
        /// OtherIncome and Other are separate fields here. Code that maps from the individual
        /// model, which has only Other, must choose which one to fill.
        /// </summary>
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
        /// <summary>
        /// Present here and in the deductions model, but not in the individual model.
        /// </summary>
        public decimal Unemployment { get; set; }
        public decimal Chauffeur { get; set; }
        public int TotalWeeks { get; set; }
        public decimal OtherDeductions { get; set; }

        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }

        public string ExemptSalary { get; set; }
        public string ExemptCodeA { get; set; }
        public string ExemptCodeB { get; set; }

        /// <summary>
        /// Stored totals, not computed ones; e.g. a row with 1000 of income and 200 of deductions
        /// shows 800 only if the filler sets NetIncome to 800.
        /// </summary>
        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }
    }
}
