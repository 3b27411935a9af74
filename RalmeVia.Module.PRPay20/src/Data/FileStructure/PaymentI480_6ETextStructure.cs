/*
 * Maps a comma-separated payment line that holds address and identification text, then monthly
 * purchase and shipping-fee amounts, then two yearly totals. The export record adds thirty-two
 * columns after those of PaymentBaseTextStructure. The import record reads the same layout and
 * adds an optional string array. Text columns are kept as raw strings, while every amount goes
 * through DecimalOrZeroConverter with the argument true and may arrive quoted or unquoted.
 */
using FileHelpers;
using RalmeVia.Module.PRPay20.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay20.Data.FileStructure
{
    /// <summary>
    /// Export layout that is also the base of the import record, so a column added here is expected
    /// on import too.
    /// </summary>
    [DelimitedRecord(",")]
    public class PaymentI480_6ETextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// These six text columns have no converter and no quote option, so each value is stored
        /// exactly as found between commas. A comma inside a value would split it and shift every
        /// later column.
        /// </summary>
        public string Street;
        public string Urbanization;
        public string City;
        public string State;
        public string Zip;
        public string IdentificationNo;

        /// <summary>
        /// The monthly pairs run from January to December, with each month's purchases column
        /// directly before its shipping-fee column. That gives twenty-four amount columns in a
        /// fixed order.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JanuaryTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JanuaryTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal FebruaryTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal FebruaryTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MarchTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MarchTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AprilTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AprilTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MayTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal MayTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JuneTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JuneTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JulyTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal JulyTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AugustTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal AugustTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal SeptemberTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal SeptemberTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal OctoberTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal OctoberTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal NovemberTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal NovemberTotalShippingFee;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal DecemberTotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal DecemberTotalShippingFee;

        /// <summary>
        /// The yearly totals are separate columns, read and written as given. Nothing in this class
        /// sums the monthly amounts into them, so they are not checked against the months.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal TotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal TotalShippingFee;
    }

    /// <summary>
    /// Import variant with the same columns as the export record; AdditionalGarbage takes any
    /// trailing values, so lines with extra commas still parse.
    /// </summary>
    [DelimitedRecord(",")]
    public sealed class PaymentI480_6ETextImportStructure : PaymentI480_6ETextExportStructure
    {
        /// <summary>
        /// Must stay the last field, because FileHelpers allows only optional fields after an
        /// optional one.
        /// </summary>
        [FieldOptional] 
        public string[] AdditionalGarbage;
    }
}
