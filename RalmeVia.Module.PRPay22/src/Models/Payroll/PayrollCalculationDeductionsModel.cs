/*
 * Text mirror of PayrollDeductionsModel, using the same member names, with each amount and year
 * total kept as a string. TotalWeeks stays an integer. Nothing here formats or parses values, and
 * Total is not computed.
 */
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Models.Payroll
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
