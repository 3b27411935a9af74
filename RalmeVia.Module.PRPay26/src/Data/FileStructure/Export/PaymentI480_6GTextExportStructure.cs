/*
 * Defines one comma-delimited export row. It appends merchant and account identifiers, a category
 * code, a processing fee, a transaction count and twenty-four monthly amounts with two totals to
 * PaymentBaseTextStructure's fields, and it ends with an empty column. FileHelpers turns each
 * public field into a column in declaration order, so the field order is the column layout. The
 * text fields go out unquoted and unconverted, while every amount passes through
 * DecimalOrZeroConverter and is always quoted.
 */
using FileHelpers;
using RalmeVia.Module.PRPay26.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay26.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_6GTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// These strings have neither FieldQuoted nor a converter, so each value is written exactly
        /// as assigned with no quotes around it.
        /// </summary>
        public string MerchantAccount;
        public string IdentificationNo;
        public string ReceiverAccountNumber;

        public string MerchantCategoryCode;
        /// <summary>
        /// The fee and the transaction count are strings rather than decimals, so they bypass
        /// DecimalOrZeroConverter and the caller chooses their exact text. For example, assigning
        /// "1250" writes 1250 unquoted between the surrounding commas.
        /// </summary>
        public string PaymentsProcessingFee;

        public string NumberOfPaymentTransactions;

        /// <summary>
        /// Months come in pairs, card amounts then other transactions. January therefore occupies
        /// the first two amount columns and December the 23rd and 24th, and swapping the fields of
        /// any pair swaps what those columns mean.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JanuaryCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JanuaryOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal FebruaryCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal FebruaryOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MarchCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MarchOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AprilCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AprilOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MayCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MayOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JuneCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JuneOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JulyCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JulyOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AugustCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AugustOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal SeptemberCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal SeptemberOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal OctoberCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal OctoberOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal NovemberCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal NovemberOtherTransactions;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal DecemberCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal DecemberOtherTransactions;

        /// <summary>
        /// The totals are stored as given rather than summed from the monthly fields here. They
        /// follow the 24 monthly columns in the same card-then-other order.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal TotalCreditOrDebitCards;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal TotalOtherTransactions;
        /// <summary>
        /// The initializer makes this column empty on every new instance unless it is reassigned.
        /// Each row then ends with a comma followed by nothing, and because the field is unquoted,
        /// no quote characters are added.
        /// </summary>
        public string Blank = "";
    }
}
