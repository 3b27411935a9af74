/*
 * Maps a comma-separated payment line that holds two account-type flags and five text columns.
 * These are followed by monthly card and other-transaction amounts and yearly totals. The export
 * record adds thirty-three columns after those of PaymentBaseTextStructure, and the import record
 * repeats them with an optional trailing string array. Flags go through BooleanConverter and
 * amounts through DecimalOrZeroConverter with the argument true; both may be quoted when read.
 */
using FileHelpers;
using RalmeVia.Module.PRPay20.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay20.Data.FileStructure
{
    /// <summary>
    /// Export layout and base of the import record; the declaration order of the fields is the
    /// column order.
    /// </summary>
    [DelimitedRecord(",")]
    public class PaymentI480_6GTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// BusinessAccount and PersonalAccount are separate columns. Nothing here requires exactly
        /// one of them to be true, so both or neither can be set.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool BusinessAccount;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool PersonalAccount;

        /// <summary>
        /// Stored as raw strings with no converter, including the fee and transaction-count
        /// columns. Their text is neither parsed nor checked as a number, and it must not contain
        /// commas.
        /// </summary>
        public string IdentificationNo;
        public string ReceiverAccountNumber;
        public string MerchantCategoryCode;
        public string PaymentsProcessingFee;
        public string NumberOfPaymentTransactions;

        /// <summary>
        /// Twenty-four monthly amounts follow in pairs from January to December, with the card
        /// amount first and other transactions second. A swapped pair would put values under the
        /// wrong month or category without any error.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JanuaryCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JanuaryOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal FebruaryCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal FebruaryOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MarchCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MarchOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AprilCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AprilOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MayCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MayOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JuneCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JuneOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JulyCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JulyOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AugustCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AugustOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal SeptemberCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal SeptemberOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal OctoberCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal OctoberOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal NovemberCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal NovemberOtherTransactions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal DecemberCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal DecemberOtherTransactions;

        /// <summary>
        /// The totals are independent columns, written and read as given; they are not derived from
        /// the monthly pairs here.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal TotalCreditOrDebitCards;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal TotalOtherTransactions;
    }

    /// <summary>
    /// Import variant with the same columns as the export record, plus AdditionalGarbage for any
    /// extra trailing values.
    /// </summary>
    [DelimitedRecord(",")]
    public sealed class PaymentI480_6GTextImportStructure : PaymentI480_6GTextExportStructure
    {
        /// <summary>
        /// Keep this as the final field. FileHelpers allows only optional fields after an optional
        /// one, and this array takes every remaining value on the line.
        /// </summary>
        [FieldOptional] 
        public string[] AdditionalGarbage;
    }
}
