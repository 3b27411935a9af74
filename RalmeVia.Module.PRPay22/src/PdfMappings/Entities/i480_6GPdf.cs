using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6GPdf
    {
        /// <summary>
        /// Amended and Deleted are separate flags, so a record can carry either one, both or
        /// neither.
        /// </summary>
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// ControlNumberOriginal refers to the document being amended. ControlNumber identifies
        /// this record.
        /// </summary>
        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        /// Merchant Acquiring Entity (MAE) Federal ID Number
        /// </summary>
        public string WithholdingAgentEin { get; set; }

        /// <summary>
        /// Merchant Acquiring Entity (MAE) Business Name
        /// </summary>
        public string WithholdingAgentName { get; set; }

        /// <summary>
        /// Merchant Acquiring Entity (MAE) Address
        /// </summary>
        public Address WithholdingAgentAddress { get; set; }

        /// <summary>
        /// Merchant Acquiring Entity (MAE) Telephone
        /// </summary>
        public string CompanyPhone { get; set; }

        /// <summary>
        /// Merchant Acquiring Entity (MAE) Email
        /// </summary>
        public string CompanyEmail { get; set; }


        /// <summary>
        /// Merchant Name / Agreement Party Name
        /// </summary>
        public string PayeeName { get; set; }

        /// <summary>
        /// Merchant Address / Agreement Party Address
        /// </summary>
        public Address PayeeAddress { get; set; }

        /// <summary>
        /// Merchant Email / Agreement Party Email
        /// </summary>
        public string PayeeEmail { get; set; }

        /// <summary>
        /// Merchant Account
        /// </summary>
        public string MerchantAccount { get; set; }

        /// <summary>
        /// Merchant ID / Agreement Party ID
        /// </summary>
        public string IdentificationNo { get; set; }

        /// <summary>
        /// Receiver Account # / Codigo Utilidad
        /// </summary>
        public string ReceiverAccountNumber { get; set; }

        /// <summary>
        /// Merchant Category Code
        /// </summary>
        public string MerchantCategoryCode { get; set; }

        /// <summary>
        /// Total of all payments processing fee
        /// </summary>
        public string PaymentsProcessingFee { get; set; }

        /// <summary>
        /// Number of Payments transactions for the year
        /// </summary>
        public string NumberOfPaymentTransactions { get; set; }

        /// <summary>
        /// The twelve monthly card amounts and CreditOrDebitCardsTotal are all held as given. The
        /// total is not summed from the months in this class.
        /// </summary>
        public string CreditOrDebitCardsJanuary { get; set; }

        public string CreditOrDebitCardsFebruary { get; set; }

        public string CreditOrDebitCardsMarch { get; set; }

        public string CreditOrDebitCardsApril { get; set; }

        public string CreditOrDebitCardsMay { get; set; }

        public string CreditOrDebitCardsJune { get; set; }

        public string CreditOrDebitCardsJuly { get; set; }

        public string CreditOrDebitCardsAugust { get; set; }

        public string CreditOrDebitCardsSeptember { get; set; }

        public string CreditOrDebitCardsOctober { get; set; }

        public string CreditOrDebitCardsNovember { get; set; }

        public string CreditOrDebitCardsDecember { get; set; }

        public string CreditOrDebitCardsTotal { get; set; }

        /// <summary>
        /// The monthly amounts for other transactions follow the same pattern.
        /// OtherTransactionsTotal is not summed from them here.
        /// </summary>
        public string OtherTransactionsJanuary { get; set; }

        public string OtherTransactionsFebruary { get; set; }

        public string OtherTransactionsMarch { get; set; }

        public string OtherTransactionsApril { get; set; }

        public string OtherTransactionsMay { get; set; }

        public string OtherTransactionsJune { get; set; }

        public string OtherTransactionsJuly { get; set; }

        public string OtherTransactionsAugust { get; set; }

        public string OtherTransactionsSeptember { get; set; }

        public string OtherTransactionsOctober { get; set; }

        public string OtherTransactionsNovember { get; set; }

        public string OtherTransactionsDecember { get; set; }

        public string OtherTransactionsTotal { get; set; }
    }
}
