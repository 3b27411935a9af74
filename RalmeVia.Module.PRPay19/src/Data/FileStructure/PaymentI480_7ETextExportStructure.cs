/*
 * Defines a comma-separated row that adds six amount columns after the PaymentBaseTextStructure
 * columns. Each amount is converted by DecimalOrZeroConverter and accepted quoted or unquoted on
 * read, and PaymentI480_7ETextImportStructure reads this same layout.
 */
using RalmeVia.Module.PRPay19.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay19.Data.FileStructure {

    [FileHelpers.DelimitedRecord(",")]
    public class PaymentI480_7ETextExportStructure : PaymentBaseTextStructure {
        /// <summary>
        /// Declaration order sets column order, so this field is the first own column.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal PropertyContingencyPublicLiabilityInsuranceBonds;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal ContributionsHealthAccidentPlans;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal TelecommunicationServices;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal Advertising;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal InternetCableSatelliteTelevision;
        
        /// <summary>
        /// The sixth and last own column; the import type's extra columns come after it.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal OtherPayments;

    }
}
