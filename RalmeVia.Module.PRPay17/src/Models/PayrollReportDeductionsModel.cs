/*
 * Flattens one employee payroll into a report row: company, employee, pay date and reference, then
 * taxable income lines, non-taxable lines, deductions, informational amounts, totals and a
 * limitation message.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollReportDeductionsModel
    {
        public string CompanyName { get; set; }
        public string EmployeeName { get; set; }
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

        /// <summary>
        /// Taxable and NonTaxable are stored totals kept alongside their detail lines; nothing here
        /// derives them, so they hold whatever the code filling the row sets.
        /// </summary>
        public decimal Taxable { get; set; }
        // No taxable
        public decimal NonTaxable { get; set; }
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal SavingProgram { get; set; }
        public decimal Other { get; set; }
        // deducciones
        public decimal Withholding { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal Medicare { get; set; }
        public decimal MedicarePlus { get; set; }
        public decimal FICA { get; set; }
        public decimal Disability { get; set; }
        /// <summary>
        /// Unlike PayrollDeductionsCalculationModel, this row has an Unemployment amount, and its
        /// other deductions sit in OtherDeductions because Other here belongs to the non-taxable
        /// group.
        /// </summary>
        public decimal Unemployment { get; set; }
        public decimal Chauffeur { get; set; }
        public int TotalWeeks { get; set; }
        public decimal OtherDeductions { get; set; }
        // Informacional
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
        /// <summary>
        /// TotalDeductions and NetIncome are stored and are not computed from the lines above.
        /// </summary>
        public decimal TotalDeductions { get; set; }
        public decimal NetIncome { get; set; }
        /// <summary>
        /// Free text with no fixed format.
        /// </summary>
        public string LimitationMessage { get; set; }
    }
}
