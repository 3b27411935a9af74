/*
 * Deduction amounts for one payroll as decimals, with a computed Total and stored year totals.
 */
namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollDeductionsModel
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
        public decimal Total
        { 
            get
            {
                // FICA and TotalWeeks are left out of the sum; Withholding 100, SocialSecurity 62
                // and Medicare 14.50 give 176.50.
                return this.Withholding + this.Disability + this.Other + this.Chauffeur + this.SocialSecurity + this.Medicare + this.MedicarePlus;
            }
        }


        /// <summary>
        /// Year subtotals and totals are stored as assigned, not derived from Total.
        /// </summary>
        public decimal SubTotalYearToDate { get; set; }
        public decimal TotalYearToDate { get; set; }

        public decimal SubTotalYear { get; set; }
        public decimal TotalYear { get; set; }
    }
}
