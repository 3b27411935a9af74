/*
 * Holds one payroll calculation's deductions as decimals, with TotalWeeks as a count.
 */
namespace RalmeVia.Module.PRPay17.Models
{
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
        /// Adds only Withholding, Disability, Other, Chauffeur and SocialSecurity, leaving out
        /// Medicare, MedicarePlus and FICA: 50, 10, 5, 0 and 62 give 127 whatever Medicare holds.
        /// </summary>
        public decimal Sum()
        {
            return Withholding + Disability + Other + Chauffeur + SocialSecurity;
        }
    }
}
