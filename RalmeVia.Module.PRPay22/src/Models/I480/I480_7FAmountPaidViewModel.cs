namespace RalmeVia.Module.PRPay22.Models.I480
{
    /// <summary>
    /// The 480.7F amounts paid of the screen, by line.
    /// </summary>
    public class I480_7FAmountPaidViewModel
    {
        public decimal Line1 { get; set; }
        public decimal Line2 { get; set; }
        public decimal Line3 { get; set; }
        public decimal Line4 { get; set; }
        public decimal Line5 { get; set; }
        public decimal Line6 { get; set; }
        public decimal Line7 { get; set; }
    }
}
