/*
 * Describes one comma-delimited row of payment amounts for the PaymentI480_6C layout, read and
 * written through FileHelpers. The class extends PaymentBaseTextStructure, so each row carries the
 * columns that base type contributes plus the decimal columns declared here, in declaration order.
 * Every field here is a decimal passed through DecimalOrZeroConverter with the argument true, and
 * every value is quoted on write while quotes are optional on read.
 */
namespace RalmeVia.Module.PRPay24.Data.FileStructure.Export
{
    using FileHelpers;

    using RalmeVia.Module.PRPay24.Data.FileStructure.Converters;

    /// <summary>
    /// Most fields below come in Paid/Withheld pairs for the same income type, and each pair must
    /// stay adjacent and in this order because columns are matched by position, not by name.
    /// </summary>
    [DelimitedRecord(",")]
    public class PaymentI480_6CTextExportStructure : PaymentBaseTextStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidSalariesWagesCompensations;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldSalariesWagesCompensations;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidCompensationPaidByIntlAsscFedSportTeam;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldCompensationPaidByIntlAsscFedSportTeam;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidSaleOfProperty;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldSaleOfProperty;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividends;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividends;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidRoyalties;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldRoyalties;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidRoyaltiesGreater10Pct;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldRoyaltiesGreater10Pct;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidInterest;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldInterest;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidRents;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldRents;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidPublicShows;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldPublicShows;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidOthers;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldOthers;

        /// <summary>
        /// PaidDividends10 and PaidDividends15, with their Withheld counterparts, are separate
        /// columns from PaidDividends and WithheldDividends earlier in the row, and this class does
        /// not derive them from those values.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividends10;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividends10;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividends15;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividends15;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidServicesRenderedIndependentContractors;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldServicesRenderedIndependentContractors;

        /// <summary>
        /// DividendsPercent and RoyaltiesPercent break the Paid/Withheld pairing and are stored as
        /// plain decimals; nothing in this class ties them to the amounts above.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsPercent;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal RoyaltiesPercent;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal ProfesionalAndAdvisorAct48;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaymentsForServicesRenderedOutsideOfPuertoRico;

        /// <summary>
        /// Last column of this record; appending after it keeps all existing positions, but a file
        /// without an added column would then have fewer fields than the record expects.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherPaymentsNotSubjectWithholding;
    }
}
