/*
 * Holds the numbered lines of Sections 2 and 3 of the annual 944 return as independent decimals
 * that default to 0. Nothing here computes or checks them.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS944Part3
    {
        // SECTION 2
        public decimal Line15 { get; set; }
        public decimal Line16 { get; set; }
        public decimal Line17 { get; set; }
        public decimal Line18 { get; set; }
        public decimal Line19 { get; set; }
        public decimal Line20 { get; set; }
        public decimal Line21 { get; set; }
        public decimal Line22 { get; set; }
        public decimal Line23 { get; set; }

        // SECTION 3
        public decimal Line24 { get; set; }
        public decimal Line25 { get; set; }
        public decimal Line26 { get; set; }
    }
}
