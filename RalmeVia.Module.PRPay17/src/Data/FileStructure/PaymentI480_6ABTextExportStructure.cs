/*
 * Extends the payment base record with thirty-one amount columns. One comma-delimited line carries
 * the base payment columns first, because FileHelpers places inherited fields before a class's
 * own, and then these amounts in declaration order. Every amount here is a non-nullable decimal,
 * read and written through DecimalOrZeroConverter with true passed to that converter's
 * constructor, and it may appear quoted or bare. Inserting a column anywhere shifts every later
 * amount and also the columns of any record type that derives from this one.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecord(",")]
    public class PaymentI480_6ABTextExportStructure : PaymentBaseTextStructure
    {

        /// <summary>
        /// FileHelpers forwards the true argument to DecimalOrZeroConverter's constructor. The
        /// order of this attribute relative to FieldQuoted does not matter, since both are read
        /// from the field.
        /// </summary>
        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidPaymentsIndividual;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldPaymentsIndividual;

        /// <summary>
        /// Individual expenses follow the paid and withheld pair, which gives three columns for the
        /// individual group, and the corporation group repeats that triple.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal IndividualExpenses;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidPaymentsCorporation;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldPaymentsCorporation;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal CorporationExpenses;

        /// <summary>
        /// Judicial payments have only a paid and withheld pair, with no expense column.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidPaymentsJudicial;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldPaymentsJudicial;

        /// <summary>
        /// Commissions and rents each have only a paid column, with no withheld partner.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidCommissions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidRents;

        /// <summary>
        /// The dividend columns start with one column that has no withholding, followed by
        /// paid/withheld pairs for Withhold10, Withhold15, Industrial and Act142017.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidDividendsNoWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidDividendsWithhold10;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldDividendsWithhold10;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidDividendsWithhold15;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldDividendsWithhold15;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidDividendsIndustrial;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldDividendsIndustrial;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidDividendsAct142017;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldDividendsAct142017;

        /// <summary>
        /// Interest for Section04 and Section05B comes next, then sport compensation and other
        /// payments, and each of these is a paid/withheld pair.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidInterestSection04;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldInterestSection04;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidInterestSection05B;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldInterestSection05B;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidCompensationPaidSport;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldCompensationPaidSport;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidOtherPayments;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal WithheldOtherPayments;

        /// <summary>
        /// From here on each column stands alone, with no withheld partner.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidGrossProceeds;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidDebtDischarge;

        /// <summary>
        /// DividendsPercent goes through the same converter as the amounts, so it is parsed and
        /// written as a decimal just like them.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal DividendsPercent;

        /// <summary>
        /// This is the last column, and the import and TuChequera layouts derived from this class
        /// add their columns after it.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public decimal PaidCapitalGainDistributions;

    }
}
