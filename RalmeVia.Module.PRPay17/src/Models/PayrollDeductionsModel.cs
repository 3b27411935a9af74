/*
 * Holds one payroll's deduction amounts, plus the year-to-date and yearly totals set by the
 * caller.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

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

        /// <summary>
        /// Computed on each read from seven fields; FICA, TotalWeeks and the four year figures are
        /// left out. For example, Withholding 50, SocialSecurity 30 and Medicare 10 give 90.
        /// </summary>
        public decimal Total
        {
            get { return Withholding + Disability + Other + Chauffeur + SocialSecurity + Medicare + MedicarePlus; }
        }

        public decimal SubTotalYearToDate { get; set; }

        public decimal TotalYearToDate { get; set; }

        public decimal SubTotalYear { get; set; }

        public decimal TotalYear { get; set; }
    }
}
