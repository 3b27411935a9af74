/*
 * Economic emergency breakdown for I480_7, held as strings, with a Subtotal that nothing here
 * computes.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7EconomicEmergencyModel
    {
        public string TaxableAmount { get; set; }
        public string ExemptAmount { get; set; }
        public string ExemptInterest { get; set; }
        public string Subtotal { get; set; }
    }
}
