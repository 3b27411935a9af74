/*
 * Holds account and transaction details for I480_6G, with card payments and other transactions in
 * two nested objects that the constructor creates. PaymentsProcessingFee and
 * NumberOfPaymentTransactions are strings rather than numbers, so callers must format and parse
 * them. BusinessAccount and PersonalAccount are separate flags, and both may be true.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6G
    {
        public I480_6G()
        {
            CreditOrDebitCards = new I480_6G_CreditOrDebitCards();
            OtherTransactions = new I480_6G_OtherTransactions();
        }

        public string IdentificationNo { get; set; }
        public string ReceiverAccountNumber { get; set; }
        public string MerchantCategoryCode { get; set; }
        public string PaymentsProcessingFee { get; set; }
        public string NumberOfPaymentTransactions { get; set; }
        public string MerchantAccount { get; set; }
        public bool BusinessAccount { get; set; }
        public bool PersonalAccount { get; set; }
        public I480_6G_CreditOrDebitCards CreditOrDebitCards { get; set; }
        public I480_6G_OtherTransactions OtherTransactions { get; set; }
    }

}
