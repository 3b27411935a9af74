/*
 * Text mirror of PayrollTaxableModel, holding wages, commissions, allowances, tips, other, Total
 * and the year subtotals as strings. It has no Sum, so Total is whatever is assigned.
 */
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Models.Payroll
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
