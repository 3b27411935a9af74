/*
 * Describes the comma-separated line layout that FileHelpers uses to read and write 480.6C payment
 * records, with each public field becoming one column in the order it is declared. The export
 * class holds the amounts as paid and withheld decimals, followed by two percentage columns, and
 * every one of them is parsed and formatted through DecimalOrZeroConverter. The import class
 * inherits that whole layout and adds one trailing optional array. A reader built on the import
 * class therefore accepts lines with extra columns, and the export class is the one to give to a
 * writer.
 */
namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    using FileHelpers;
    using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

    //<%--filestructure PaymentI480_6CTextExportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_6CTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Column positions come from field order, so inserting, removing or reordering any field
        /// here shifts every later column. The true after the converter type is passed to
        /// DecimalOrZeroConverter's constructor. OptionalForRead lets a value arrive with or
        /// without double quotes when reading, but the writer always quotes it.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidSalariesWagesCompensations;

        /// <summary>
        /// Each Paid field is followed directly by its Withheld counterpart, so keep the pairs next
        /// to each other. A reader maps columns by position, and because both are decimals a swap
        /// would silently exchange the two amounts instead of failing.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldSalariesWagesCompensations;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidCompensationPaidByIntlAsscFedSportTeam;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldCompensationPaidByIntlAsscFedSportTeam;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidSaleOfProperty;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldSaleOfProperty;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidDividends;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldDividends;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidRoyalties;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldRoyalties;
        
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidRoyaltiesGreater10Pct;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldRoyaltiesGreater10Pct;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidInterest;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldInterest;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidRents;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldRents;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidPublicShows;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldPublicShows;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidOthers;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldOthers;

        /// <summary>
        /// Dividends10 and Dividends15 have their own columns, separate from PaidDividends and
        /// WithheldDividends above. The layout does no totalling, so each amount is stored exactly
        /// as the converter reads it.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidDividends10;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldDividends10;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidDividends15;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldDividends15;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidServicesRenderedIndependentContractors;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldServicesRenderedIndependentContractors;

        /// <summary>
        /// The two rate columns go through the same decimal converter as the amounts, so a rate is
        /// whatever decimal the file holds. Nothing here limits it to a range.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DividendsPercent;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal RoyaltiesPercent;
    }

    //<%--filestructure PaymentI480_6CTextImportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_6CTextImportStructure : PaymentI480_6CTextExportStructure
    {
        /// <summary>
        /// A string array field in a FileHelpers delimited record takes every remaining column of
        /// the line, and FieldOptional lets it be absent. A line with exactly the export columns
        /// leaves this at its default, and a line with three extra columns fills it with three
        /// elements instead of failing. Keep it last, because a field declared after it would have
        /// no columns left to read.
        /// </summary>
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
