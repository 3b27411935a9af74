/*
 * Lays out one comma-delimited export row that adds three address lines, a state, a zip, an
 * identification number, twenty-four monthly amounts and two totals to the fields of
 * PaymentBaseTextStructure. FileHelpers emits the public fields as columns in declaration order.
 * For that reason the month fields must stay interleaved, purchases then shipping fee, for each
 * month from January to December. The totals are plain fields that the caller fills, and nothing
 * here derives them from the monthly values.
 */
using FileHelpers;
using RalmeVia.Module.PRPay26.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay26.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_6ETextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Street, urbanization and city are quoted when needed, so a comma inside them stays
        /// within its own column.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Street;
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Urbanization;
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string City;
        /// <summary>
        /// State, Zip and IdentificationNo carry no FieldQuoted attribute and no converter. Their
        /// text is written as is, without the quotes that the address lines above may receive.
        /// </summary>
        public string State;
        public string Zip;
        public string IdentificationNo;

        /// <summary>
        /// The monthly columns run in pairs, purchases then shipping fee, so January fills columns
        /// 1 and 2 of this amount block and December fills columns 23 and 24. Each amount is
        /// converted by DecimalOrZeroConverter, constructed with true, and always quoted.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JanuaryTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JanuaryTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal FebruaryTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal FebruaryTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MarchTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MarchTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AprilTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AprilTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MayTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal MayTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JuneTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JuneTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JulyTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal JulyTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AugustTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal AugustTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal SeptemberTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal SeptemberTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal OctoberTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal OctoberTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal NovemberTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal NovemberTotalShippingFee;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal DecemberTotalPurchases;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal DecemberTotalShippingFee;

        /// <summary>
        /// The two totals close the row after the 24 monthly columns, making 26 amount columns in
        /// all. Their values are written as assigned, so a caller that needs TotalPurchases to
        /// equal the twelve monthly purchases must compute it before export.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal TotalPurchases;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal TotalShippingFee;
    }
}
