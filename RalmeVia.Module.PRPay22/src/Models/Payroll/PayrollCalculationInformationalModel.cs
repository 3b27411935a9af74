/*
 * Text form of PayrollInformationalModel: the 401K, Law324 and total exempt salary amounts.
 */
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollCalculationInformationalModel
    {
        public string CODA401K { get; set; }
        public string Law324 { get; set; }
        public string TotalExemptSalaries { get; set; }
    }
}
