/*
 * Gathers identifying fields and payment details as strings. Card transactions and other
 * transactions are kept in two nested objects, which the constructor creates so that neither
 * starts null.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6GViewModel
    {
        public I480_6GViewModel()
        {
            CreditOrDebitCards = new I480_6G_CreditOrDebitCardsViewModel();
            OtherTransactions = new I480_6G_OtherTransactionsViewModel();
        }
        public string IdentificationNo { get; set; }
        public string ReceiverAccountNumber { get; set; }
        public string MerchantCategoryCode { get; set; }
        public string PaymentsProcessingFee { get; set; }
        /// <summary>
        /// A count held as text; nothing here checks that it is numeric.
        /// </summary>
        public string NumberOfPaymentTransactions { get; set; }
        public string MerchantAccount { get; set; }
        public I480_6G_CreditOrDebitCardsViewModel CreditOrDebitCards { get; set; }
        public I480_6G_OtherTransactionsViewModel OtherTransactions { get; set; }
    }
}
