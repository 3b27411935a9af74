/*
 * Describes, for the FileHelpers library, how one comma-separated payment line maps to fields. The
 * export record adds thirteen decimal amounts to whatever PaymentBaseTextStructure declares. The
 * import record reads the same columns plus an optional string array. Every amount goes through
 * DecimalOrZeroConverter with the argument true, and may arrive quoted or unquoted when read.
 */
using FileHelpers;
using RalmeVia.Module.PRPay20.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay20.Data.FileStructure
{
    [DelimitedRecord(",")]
    public sealed class PaymentI480_6ATextImportStructure : PaymentI480_6ATextExportStructure
    {
        /// <summary>
        /// Optional string array that takes any values left on a line after the known columns, so
        /// longer lines still parse. Keep it the final field, since FileHelpers allows only
        /// optional fields after an optional one.
        /// </summary>
        [FieldOptional] 
        public string[] AdditionalGarbage;
    }

    /// <summary>
    /// Column order follows field declaration order, so moving a field here shifts the position of
    /// every later column, both when writing and when reading.
    /// </summary>
    [DelimitedRecord(",")]
    public class PaymentI480_6ATextExportStructure : PaymentBaseTextStructure
    {
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Rents;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal InterestSection04;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal InterestSection05B;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal OtherInterests;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal DividendsNoWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal CapitalGainDistributions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal DebtDischarge;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal Royalties;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal ProfessionalAssociationsFees;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal HomeownersAssociationsFeesPaid;
      
        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal OtherPayments;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)] 
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        public decimal GrossProceeds;

    }
}
