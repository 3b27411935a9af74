namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// The 480.6G payments received by other electronic transactions, month by month.
    /// </summary>
    public class I480_6G_OtherTransactions
    {
        public decimal January { get; set; }
        public decimal February { get; set; }
        public decimal March { get; set; }
        public decimal April { get; set; }
        public decimal May { get; set; }
        public decimal June { get; set; }
        public decimal July { get; set; }
        public decimal August { get; set; }
        public decimal September { get; set; }
        public decimal October { get; set; }
        public decimal November { get; set; }
        public decimal December { get; set; }

        /// <summary>
        /// The sum of the twelve months.
        /// </summary>
        public decimal Total
        {
            get { return January + February + March + April + May + June + July + August + September + October + November + December; }
        }
    }
}
