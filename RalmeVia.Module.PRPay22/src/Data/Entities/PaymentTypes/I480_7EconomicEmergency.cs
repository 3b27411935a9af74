namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7EconomicEmergency class. 
    /// </summary>
    public class I480_7EconomicEmergency
    {
        /// <summary>
        /// Taxable Amount
        /// </summary>
        public decimal TaxableAmount { get; set; }

        /// <summary>
        /// Exempt Amount
        /// </summary>
        public decimal ExemptAmount { get; set; }

        /// <summary>
        /// Exempt Interest
        /// </summary>
        public decimal ExemptInterest { get; set; }

        /// <summary>
        /// Sums all three amounts with no sign checks; for example 100 taxable, 50 exempt and 5
        /// exempt interest give 155. It is computed on every read and has no setter.
        /// </summary>
        public decimal Subtotal => TaxableAmount + ExemptAmount + ExemptInterest;

        /// <summary>
        /// A parameterless constructor leaves every amount at zero, so Subtotal starts at zero.
        /// </summary>
        public I480_7EconomicEmergency() { }
    }
}
