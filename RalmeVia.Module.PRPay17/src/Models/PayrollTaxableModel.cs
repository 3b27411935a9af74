/*
 * Holds one payroll's taxable amounts by category, plus a stored total and the year figures.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion
    public class PayrollTaxableModel
    {
        public decimal Wages { get; set; }

        public decimal Commissions { get; set; }

        public decimal Allowances { get; set; }

        public decimal Tips { get; set; }

        public decimal Other { get; set; }

        public decimal Total { get; set; }

        public decimal SubTotalYearToDate { get; set; }

        public decimal TotalYearToDate { get; set; }

        public decimal SubTotalYear { get; set; }

        public decimal TotalYear { get; set; }

        /// <summary>
        /// Adds the five category amounts on each call and does not write the result to Total. For
        /// example, Wages 500 and Tips 40 give 540.
        /// </summary>
        public decimal Sum()
        {
            return Allowances + Commissions + Other + Tips + Wages;
        }
    }
}
