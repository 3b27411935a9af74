/*
 * Defines one comma-separated row that FileHelpers reads or writes. After the
 * PaymentBaseTextStructure columns come an address, an identification number, a purchases and
 * shipping-fee pair for each month, and two year totals. Declaration order sets column order, so
 * moving a field moves its column in every file this layout touches. Amounts go through
 * DecimalOrZeroConverter and are accepted quoted or unquoted on read.
 * PaymentI480_6ETextImportStructure inherits this layout for reading.
 */
using RalmeVia.Module.PRPay19.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay19.Data.FileStructure {

    /// <summary>
    /// This class adds 32 columns to the base ones: six text fields, 24 monthly amounts and two
    /// totals.
    /// </summary>
    [FileHelpers.DelimitedRecord(",")]
    public class PaymentI480_6ETextExportStructure : PaymentBaseTextStructure {

        /// <summary>
        /// Street, urbanization and city are quoted when needed, so a comma inside them stays
        /// within its own column.
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForBoth)]
        public string Street;

        /// <summary>
        /// Quoted like Street, so a comma inside the urbanization text stays in this column.
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForBoth)]
        public string Urbanization;

        /// <summary>
        /// Same quoting rule as Street and Urbanization, so a city name with a comma keeps to one
        /// column.
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForBoth)]
        public string City;

        /// <summary>
        /// State, Zip and IdentificationNo have no quote handling, so none of them may hold a
        /// comma; one would push every later column one place to the right.
        /// </summary>
        public string State;

        /// <summary>
        /// Kept as text, so a postal code with leading zeros is written back unchanged.
        /// </summary>
        public string Zip;

        /// <summary>
        /// Text column: whatever stands between the commas is kept as read and never parsed as a
        /// number.
        /// </summary>
        public string IdentificationNo;
        
        /// <summary>
        /// Monthly amounts come in pairs, purchases then shipping fee, January through December;
        /// the true argument is passed to DecimalOrZeroConverter's constructor.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JanuaryTotalPurchases;

        /// <summary>
        /// January shipping fee is own column 8, right after January purchases.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JanuaryTotalShippingFee;
        
        /// <summary>
        /// Each month adds two columns, so month m's purchases sit at own column 5 + 2m and its
        /// shipping fee at 6 + 2m; for February these are columns 9 and 10.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal FebruaryTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal FebruaryTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MarchTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MarchTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AprilTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AprilTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MayTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal MayTotalShippingFee;
        
        /// <summary>
        /// June purchases fall at own column 17 (5 + 2 × 6).
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JuneTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JuneTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JulyTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal JulyTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AugustTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal AugustTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal SeptemberTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal SeptemberTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal OctoberTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal OctoberTotalShippingFee;
        
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal NovemberTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal NovemberTotalShippingFee;
        
        /// <summary>
        /// The December pair closes the monthly block at own columns 29 and 30.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal DecemberTotalPurchases;

        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal DecemberTotalShippingFee;

        /// <summary>
        /// Read and written as its own column 31; nothing in this class derives it from the twelve
        /// monthly purchases, so the file's value is kept even when it differs from their sum.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal TotalPurchases;

        /// <summary>
        /// Own column 32 and the last; like TotalPurchases, it is carried as given and not summed
        /// from the monthly shipping fees.
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal TotalShippingFee;

    }
}
