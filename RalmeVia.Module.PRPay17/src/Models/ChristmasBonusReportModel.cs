/*
 * Company-level settings and status for a bonus report: identifiers, year, employee count, bonus
 * and withholding percentages, salary limit and flags.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class ChristmasBonusReportModel
    {
        public string CompanyId { get; set; }

        public string EIN { get; set; }

        public string CompanyName { get; set; }

        public int Year { get; set; }

        public string FiscalYear { get; set; }

        /// <summary>
        /// The due date is kept as a string, not a DateTime, so callers parse it before comparing.
        /// </summary>
        public string DueDate { get; set; }

        public int NumberOfEmployees { get; set; }

        public decimal PercentBonus { get; set; }

        public decimal BonusSalaryLimit { get; set; }

        public decimal PercentWithholding { get; set; }

        public bool WorkedLessThan { get; set; }

        public bool Submitted { get; set; }

        public int ReportType { get; set; }
    }
}
