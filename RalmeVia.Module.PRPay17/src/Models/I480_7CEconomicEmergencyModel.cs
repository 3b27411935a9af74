/*
 * Splits an I480_7C economic emergency amount into exempt, taxable, prepayment and after-tax parts
 * plus a Subtotal, all held as strings that nothing here adds up.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7CEconomicEmergencyModel
    {
        public string Exempt { get; set; }
        public string Taxable { get; set; }
        public string Prepayment { get; set; }
        public string AfterTaxContributions { get; set; }
        public string Subtotal { get; set; }
    }
}
