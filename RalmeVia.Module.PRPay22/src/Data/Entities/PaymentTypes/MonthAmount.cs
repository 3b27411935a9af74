using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// Holds one month's figures. Only AmountPaid and TaxWithheld can be set through the
    /// constructor; the other fields start at zero. Difference is stored as given and is not
    /// derived here.
    /// </summary>
    public class MonthAmount
    {
        /// <summary>
        /// Months Constructor
        /// </summary>
        public MonthAmount() { }

        /// <summary>
        /// Months Constructor
        /// </summary>
        public MonthAmount(decimal amountPaid, decimal taxWithheld)
        {
            // Only these two fields are filled by this constructor; the deposit, credit and
            // difference fields stay at zero.
            AmountPaid = amountPaid;
            TaxWithheld = taxWithheld;
        }

        /// <summary>
        /// Get/Set AmountPaid
        /// </summary>
        public decimal AmountPaid { get; set; }

        /// <summary>
        /// Get/Set TaxWithheld
        /// </summary>
        public decimal TaxWithheld { get; set; }

        /// <summary>
        /// Get/Set TaxDeposited
        /// </summary>
        public decimal TaxDeposited { get; set; }

        /// <summary>
        /// Get/Set Credit from Previous Year
        /// </summary>
        public decimal CreditFromPreviousYear { get; set; }

        /// <summary>
        /// Get/Set Difference
        /// </summary>
        public decimal Difference { get; set; }
    }
}
