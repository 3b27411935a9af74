/*
 * Describes one comma-separated payment row for FileHelpers, with 20 columns after those inherited
 * from PaymentBaseTextStructure. Nineteen decimal fields use DecimalOrZeroConverter constructed
 * with true, and the last, CapitalAsset, uses BooleanConverter. Several names match fields of
 * PaymentI480_6ABTextExportStructure but appear in a different order here, so the two layouts
 * cannot be swapped for reading or writing.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_6BTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Own columns 1 and 2; amounts come in paid-then-withheld pairs through column 19, except
        /// for DividendsPercent.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidPaymentsJudicial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldPaymentsJudicial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsWithhold15;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsWithhold15;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsSubjectPreferentialRateSpecialAct;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsSubjectPreferentialRateSpecialAct;

        /// <summary>
        /// Column 7 is a percentage placed between the preferential-rate dividend pair and the
        /// sport compensation pair. It breaks the pairing, so PaidCompensationPaidSport is column
        /// 8, not 7.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsPercent;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidCompensationPaidSport;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldCompensationPaidSport;

        /// <summary>
        /// Interest comes after sport compensation here, at columns 10 to 13, while the 6AB layout
        /// puts interest before sport.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidInterestSection04;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldInterestSection04;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidInterestSection05B;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldInterestSection05B;

        /// <summary>
        /// Industrial dividends are columns 14 and 15 here, but columns 18 and 19 in the 6AB
        /// layout.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsIndustrial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsIndustrial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsAct142017;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsAct142017;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidOtherPayments;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldOtherPayments;

        /// <summary>
        /// Column 20, the last own column and the only boolean among this class's fields.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool CapitalAsset;
    }
}
