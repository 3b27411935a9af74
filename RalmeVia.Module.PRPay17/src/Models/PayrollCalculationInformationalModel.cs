/*
 * Holds the CODA401K, Law324 and exempt salary amounts as strings.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollCalculationInformationalModel
    {
        public string CODA401K { get; set; }
        public string Law324 { get; set; }
        public string TotalExemptSalaries { get; set; }
    }
}
