/*
 * Describes a comma-delimited export row that adds six amount columns, Line1 through Line6 in that
 * order, to PaymentBaseTextStructure's fields. Each amount is converted by DecimalOrZeroConverter,
 * constructed with true, and always wrapped in quotes.
 */
using FileHelpers;
using RalmeVia.Module.PRPay26.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay26.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_7ETextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// FileHelpers writes these in declaration order, so Line1 precedes Line2 and so on.
        /// Renaming a field keeps its column, but reordering the fields moves it.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Line1;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Line2;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Line3;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Line4;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Line5;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Line6;
    }
}
