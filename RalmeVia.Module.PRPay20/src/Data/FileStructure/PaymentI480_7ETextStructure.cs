/*
 * Maps a comma-separated payment line that adds six decimal amounts, Line1 to Line6 in that column
 * order, after the columns of PaymentBaseTextStructure. The import record reads the same columns
 * plus an optional trailing string array.
 */
using FileHelpers;
using RalmeVia.Module.PRPay20.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay20.Data.FileStructure
{
    [DelimitedRecord(",")]
    public class PaymentI480_7ETextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Each amount goes through DecimalOrZeroConverter with the argument true, and may be
        /// quoted or unquoted when read.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Line1;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Line2;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Line3;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Line4;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Line5;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Line6;
    }

    [DelimitedRecord(",")]
    public sealed class PaymentI480_7ETextImportStructure : PaymentI480_7ETextExportStructure
    {
        [FieldOptional] 
        public string[] AdditionalGarbage;
    }
}
