/*
 * Holds the nine Part 2 credit amounts of Form 7200 as decimals, one property per line, with no
 * calculation between the lines here.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Form 7200 Part 2: the credit amounts of lines 1 to 9.
    /// </summary>
    public class IRS7200Part2
    {
        public decimal Line1 { get; set; }
        public decimal Line2 { get; set; }
        public decimal Line3 { get; set; }
        public decimal Line4 { get; set; }
        public decimal Line5 { get; set; }
        public decimal Line6 { get; set; }
        public decimal Line7 { get; set; }
        public decimal Line8 { get; set; }
        public decimal Line9 { get; set; }
    }
}
