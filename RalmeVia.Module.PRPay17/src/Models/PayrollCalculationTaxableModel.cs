/*
 * Holds one payroll calculation's taxable amounts as strings: wages, commissions, allowances, tips
 * and other, plus totals for the period, year to date and year.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollCalculationTaxableModel
    {
        public string Wages { get; set; }
        public string Commissions { get; set; }
        public string Allowances { get; set; }
        public string Tips { get; set; }
        public string Other { get; set; }
        public string Total { get; set; }
        public string SubTotalYearToDate { get; set; }
        public string TotalYearToDate { get; set; }
        public string SubTotalYear { get; set; }
        public string TotalYear { get; set; }
    }
}
