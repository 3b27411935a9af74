/*
 * Holds one payroll's non-taxable amounts by category, plus the year-to-date and yearly totals.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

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
        /// Total is a stored value, so changing a category field does not update it.
        /// </summary>
        public decimal Total { get; set; }

        public decimal SubTotalYearToDate { get; set; }

        public decimal TotalYearToDate { get; set; }

        public decimal SubTotalYear { get; set; }

        public decimal TotalYear { get; set; }
    }
}
