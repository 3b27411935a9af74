/*
 * Describes one comma-separated payment row for FileHelpers, with 15 columns after those inherited
 * from PaymentBaseTextStructure. The seven numbered line amounts use DecimalOrZeroConverter
 * constructed with true, and four flags use BooleanConverter. The client type and the trailing
 * person fields stay as quoted text.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_7FTextExportStructure : PaymentBaseTextStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line1;

        /// <summary>
        /// Only Line1 and Line2 are each followed by a group-policy flag, so Line3 is column 5
        /// rather than column 3.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool Line1GroupPolicy;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line2;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool Line2GroupPolicy;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line3;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line4;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line5;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line6;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line7;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool FinancedPayment;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string TypeOfClient;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool Intermediary;

        /// <summary>
        /// Columns 13 to 15; LastName comes before FirstName, so swapping these fields would
        /// silently exchange the two names in existing files.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string SSN;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string LastName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string FirstName;
    }
}
