/*
 * Taxable amounts for one payroll as decimals, with a stored Total, year subtotals and a Sum of
 * the five income parts.
 */
namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollTaxableModel
    {
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal Other { get; set; }
        /// <summary>
        /// Stored separately; Sum does not assign it, so it only matches Sum if a caller copies the
        /// result.
        /// </summary>
        public decimal Total { get; set; }

        public decimal SubTotalYearToDate { get; set; }
        public decimal TotalYearToDate { get; set; }

        public decimal SubTotalYear { get; set; }
        public decimal TotalYear { get; set; }

        /// <summary>
        /// Returns the sum of elements in the class
        /// </summary>
        /// <returns></returns>
        public decimal Sum()
        {
            // Wages 1000, Commissions 200 and Tips 50 give 1250; Total and the year fields are not
            // part of the sum.
            return (this.Allowances + this.Commissions + this.Other + this.Tips + this.Wages);
        }
    }
}
