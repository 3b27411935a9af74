/*
 * Holds one payroll calculation's deductions as strings, one per tax or deduction plus totals for
 * the period, year to date and year; TotalWeeks is the only numeric field, and nothing here parses
 * or sums the rest.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollCalculationDeductionsModel
    {
        public string Withholding { get; set; }
        public string SocialSecurity { get; set; }
        public string Medicare { get; set; }
        public string MedicarePlus { get; set; }
        public string FICA { get; set; }
        public string Disability { get; set; }
        public string Chauffeur { get; set; }
        public int TotalWeeks { get; set; }
        public string Other { get; set; }
        public string Total { get; set; }
        public string SubTotalYearToDate { get; set; }
        public string TotalYearToDate { get; set; }
        public string SubTotalYear { get; set; }
        public string TotalYear { get; set; }
    }
}
