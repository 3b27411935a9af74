/*
 * Defines one comma-separated row that FileHelpers reads or writes. After the
 * PaymentBaseTextStructure columns come two account flags, five text columns, a card amount and an
 * other-transactions amount for each month, and two year totals. Declaration order sets column
 * order. The flags go through BooleanConverter and the amounts through DecimalOrZeroConverter, and
 * both accept quoted or unquoted values on read. PaymentI480_6GTextImportStructure inherits this
 * layout.
 */
using RalmeVia.Module.PRPay19.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay19.Data.FileStructure {
    /// <summary>
    /// Format for exporting records from the system
    /// </summary>
    /// 
    [FileHelpers.DelimitedRecord(",")]
    public class PaymentI480_6GTextExportStructure : PaymentBaseTextStructure {
        /// <summary>
        /// BusinessAccount and PersonalAccount are separate columns; nothing in this class keeps
        /// them from both being true or both false.
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        [FileHelpers.FieldConverter(typeof(BooleanConverter))]
        public bool BusinessAccount;

        /// <summary>
        /// Own column 2; its text form is whatever BooleanConverter reads and writes.
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        [FileHelpers.FieldConverter(typeof(BooleanConverter))]
        public bool PersonalAccount;

        /// <summary>
        /// The five text columns from here through NumberOfPaymentTransactions have no quote
        /// handling, so a comma in any of them would shift every later column.
        /// </summary>
        public string IdentificationNo;

        /// <summary>
        /// Held as text, so an account number keeps its leading zeros and is never rounded.
        /// </summary>
        public string ReceiverAccountNumber;

        /// <summary>
        /// Kept as the raw text between the commas; this class does no validation on it.
        /// </summary>
        public string MerchantCategoryCode;

        /// <summary>
        /// Although it names a fee, this field is a string, so it gets no decimal conversion and an
        /// empty or non-numeric value passes through unchanged.
        /// </summary>
        public string PaymentsProcessingFee;


        /// <summary>
        /// The count is also kept as text and is never parsed into a number on read.
        /// </summary>
        public string NumberOfPaymentTransactions;



        /// <summary>
        /// Monthly amounts come in pairs, card amount then other transactions. Month m's card
        /// amount is own column 6 + 2m, so January's is column 8.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JanuaryCreditOrDebitCards;

        /// <summary>
        /// January other transactions is own column 9.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JanuaryOtherTransactions;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal FebruaryCreditOrDebitCards;


        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal FebruaryOtherTransactions;


        /// <summary>
        /// The March pair sits at own columns 12 and 13 (6 + 2 × 3 and one more).
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MarchCreditOrDebitCards;


        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MarchOtherTransactions;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AprilCreditOrDebitCards;


        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AprilOtherTransactions;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MayCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MayOtherTransactions;


        /// <summary>
        /// June's card amount is own column 18 (6 + 2 × 6).
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JuneCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JuneOtherTransactions;


        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JulyCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JulyOtherTransactions;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AugustCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AugustOtherTransactions;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal SeptemberCreditOrDebitCards;


        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal SeptemberOtherTransactions;


        /// <summary>
        /// October's card amount is own column 26 (6 + 2 × 10).
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal OctoberCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal OctoberOtherTransactions;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal NovemberCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal NovemberOtherTransactions;

        /// <summary>
        /// The December pair closes the monthly block at own columns 30 and 31.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal DecemberCreditOrDebitCards;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal  DecemberOtherTransactions;

        /// <summary>
        /// Own column 32, carried as given; nothing in this class adds up the twelve card amounts
        /// into it.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal TotalCreditOrDebitCards;

        /// <summary>
        /// Own column 33 and the last one; it is read and written as it stands and not summed from
        /// the monthly other-transaction amounts.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal TotalOtherTransactions;

    }
}
