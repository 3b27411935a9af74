namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// The 480.7F amounts paid by line; Total is set by the calculation from the lines.
    /// </summary>
    public class I480_7FAmountPaid
    {
        public decimal Line1 { get; set; }
        public decimal Line2 { get; set; }
        public decimal Line3 { get; set; }
        public decimal Line4 { get; set; }
        public decimal Line5 { get; set; }
        public decimal Line6 { get; set; }
        public decimal Line7 { get; set; }
        public decimal Total { get; set; }
    }
}
