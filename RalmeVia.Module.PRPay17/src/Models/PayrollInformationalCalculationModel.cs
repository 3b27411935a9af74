/*
 * Holds the CODA401K and Law324 amounts as decimals.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollInformationalCalculationModel
    {
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
    }
}
