/*
 * Plain data holder for one I480_7F entry: amounts paid, year-to-date totals, policy and
 * intermediary flags, and payee name or company fields.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7F class.
    /// </summary>
    public class I480_7F
    {
        /// <summary>
        /// Creates a new instance of I480_7F class.
        /// </summary>
        public I480_7F()
        {
            // AmountPaid is created here so a new instance never starts with it null, though the
            // public setter can still assign null later.
            AmountPaid = new I480_7FAmountPaid();
        }
        
        public I480_7FAmountPaid AmountPaid { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
        public bool Line1GroupPolicy { get; set; }
        public bool Line2GroupPolicy { get; set; }
        public bool FinancedPayment { get; set; }
        public bool Intermediary { get; set; }
        /// <summary>
        /// These enums are nullable, so an unset value stays null instead of defaulting to the
        /// enum's zero member.
        /// </summary>
        public TypeOfClient? TypeOfClient { get; set; }
        public ContractorType? ContractorTypeId { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string CompanyName { get; set; }
    }
}
