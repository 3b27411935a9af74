/*
 * Holds one payroll calculation's taxable amounts as decimals.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollTaxableCalculationModel
    {
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal Other { get; set; }
        public decimal Total { get; set; }

        /// <summary>
        /// Adds the five income lines but not Total: wages 500 and tips 40 with the rest zero give
        /// 540.
        /// </summary>
        public decimal Sum()
        {
            return Allowances + Commissions + Other + Tips + Wages;
        }
    }
}
