/*
 * Holds one payroll's amounts split into taxable, non-taxable, deduction and informational
 * sections, each a class with decimal fields and, for three of them, a Sum method that adds those
 * fields. PayrollCalculationModel is the decimal side used for arithmetic. Its two methods combine
 * the section sums with the informational amounts. PayrollCalculationResultModel carries its own
 * section types, with the pay date, gross income and net income held as text.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

using System;

namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollCalculationModel
    {
        public System.DateTime PayDate { get; set; }

        public string ReferenceNo { get; set; }

        public PayrollTaxableCalculationModel Taxable { get; set; }

        public PayrollNonTaxableCalculationModel NonTaxable { get; set; }

        public PayrollDeductionsCalculationModel Deductions { get; set; }

        public PayrollInformationalCalculationModel Informational { get; set; }

        public string EmployeeId { get; set; }

        public string CompanyId { get; set; }

        public bool IsLocked { get; set; }

        /// <summary>
        /// Creating every section here lets SumAllAmounts, which checks none of them for null, run
        /// on a new instance. Assigning null to any section afterward makes SumAllAmounts throw.
        /// </summary>
        public PayrollCalculationModel()
        {
            Taxable = new PayrollTaxableCalculationModel();
            NonTaxable = new PayrollNonTaxableCalculationModel();
            Deductions = new PayrollDeductionsCalculationModel();
            Informational = new PayrollInformationalCalculationModel();
        }

        /// <summary>
        /// Adds the taxable sum and Informational.Law324, treating a null section as 0, and leaves
        /// CODA401K out. For example, wages 500 and tips 50 with Law324 100 give 650.
        /// </summary>
        public decimal SumTaxableWithExemptSalary()
        {
            return
                (Taxable == null ? 0 : Taxable.Sum())
                +
                (Informational == null ? 0 : Informational.Law324);
        }

        /// <summary>
        /// Totals every section: taxable, non-taxable and deductions through their Sum methods,
        /// plus Law324 and CODA401K. For example, taxable 550, non-taxable 40, deductions 60,
        /// Law324 100 and CODA401K 25 give 775.
        /// </summary>
        public decimal SumAllAmounts()
        {
            return Taxable.Sum() + NonTaxable.Sum() + Deductions.Sum() + Informational.Law324 + Informational.CODA401K;
        }
    }

    public class PayrollTaxableCalculationModel
    {
        public decimal Wages { get; set; }

        public decimal Commissions { get; set; }

        public decimal Allowances { get; set; }

        public decimal Tips { get; set; }

        public decimal Other { get; set; }

        /// <summary>
        /// Total is stored on its own and is not read by Sum, so it can differ from the computed
        /// sum of the five amounts.
        /// </summary>
        public decimal Total { get; set; }

        public decimal Sum()
        {
            return Allowances + Commissions + Other + Tips + Wages;
        }
    }

    public class PayrollNonTaxableCalculationModel
    {
        public decimal N401Income { get; set; }

        public decimal OtherRetirement { get; set; }

        public decimal Reimbursement { get; set; }

        public decimal Cafeteria { get; set; }

        public decimal HealthPlan { get; set; }

        public decimal CharityContribution { get; set; }

        public decimal SavingProgram { get; set; }

        public decimal Other { get; set; }

        public decimal Sum()
        {
            return Cafeteria + CharityContribution + HealthPlan + N401Income + Other + OtherRetirement + Reimbursement + SavingProgram;
        }
    }

    public class PayrollDeductionsCalculationModel
    {
        public decimal Withholding { get; set; }

        public decimal SocialSecurity { get; set; }

        public decimal Medicare { get; set; }

        public decimal MedicarePlus { get; set; }

        public decimal FICA { get; set; }

        public decimal Disability { get; set; }

        public decimal Chauffeur { get; set; }

        public int TotalWeeks { get; set; }

        public decimal Other { get; set; }

        /// <summary>
        /// FICA is left out of this sum, and TotalWeeks is a count of
        /// weeks rather than an amount.
        /// </summary>
        public decimal Sum()
        {
            return Withholding + Disability + Other + Chauffeur + SocialSecurity + Medicare + MedicarePlus;
        }
    }

    public class PayrollInformationalCalculationModel
    {
        public decimal CODA401K { get; set; }

        public decimal Law324 { get; set; }
    }

    public class PayrollCalculationResultModel
    {
        public PayrollCalculationTaxableModel Taxable { get; set; }

        public PayrollCalculationNonTaxableModel NonTaxable { get; set; }

        public PayrollCalculationDeductionsModel Deductions { get; set; }

        public PayrollCalculationInformationalModel Informational { get; set; }

        private DateTime? _payDate;
        /// <summary>
        /// The setter treats null or empty text as no date and parses anything else with
        /// Convert.ToDateTime. That call follows the current culture and throws FormatException on
        /// text it cannot read. The getter writes the date back as yyyy-MM-dd, so any time part is
        /// dropped: "2022-03-15T10:30:00" reads back as "2022-03-15".
        /// </summary>
        public string PayDate
        {
            get
            {
                return (_payDate.HasValue) ? _payDate.Value.ToString("yyyy-MM-dd") : null;
            }
            set
            {
                _payDate = (string.IsNullOrEmpty(value) ? null : (DateTime?)Convert.ToDateTime(value));
            }
        }

        public string ReferenceNo { get; set; }

        public string EmployeeId { get; set; }

        /// <summary>
        /// Gross and net income are kept as text rather than decimals, so nothing here checks that
        /// they hold numbers.
        /// </summary>
        public string GrossIncome { get; set; }

        public string NetIncome { get; set; }

        public bool IsLocked { get; set; }

        public DateTime CreatedOn { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// To know if the deductions have to be calculated.
        /// last minute decision as it will cause the frontend to apply changes to its value
        /// surely they can do it on the front, but its too loose to need to apply different.
        /// It's more centralized this way.
        /// and can easilly be reverted back.
        /// </summary>
        public bool CalculateDeductions { get; set; }
    }
}
