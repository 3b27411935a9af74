/*
 * Non-taxable amounts for one payroll as decimals. Unlike PayrollDeductionsModel, Total is a
 * stored property, and there is no Sum method as in PayrollTaxableModel.
 */
namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollNonTaxableModel
    {
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal SavingProgram { get; set; }
        public decimal Other { get; set; }
        /// <summary>
        /// Not computed from the amounts above; it holds whatever is assigned.
        /// </summary>
        public decimal Total { get; set; }

        public decimal SubTotalYearToDate { get; set; }
        public decimal TotalYearToDate { get; set; }

        public decimal SubTotalYear { get; set; }
        public decimal TotalYear { get; set; }
    }
}
