/*
 * Defines the column layout FileHelpers reads and writes for 480.6D payment lines, with one
 * comma-separated column per public field in declaration order. The export class starts with the
 * bank account number as free text, then a run of decimal amounts, then four boolean flags, then a
 * final run of dividend amounts. The decimals share DecimalOrZeroConverter and the flags share
 * BooleanConverter. The import class reuses that layout and appends an optional catch-all array,
 * so reading tolerates extra trailing columns, while writing through the export class never emits
 * them.
 */
namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    using FileHelpers;
    using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

    //<%--filestructure PaymentI480_6DTextExportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_6DTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// The account number is a string with no converter, so leading zeros and non-digit
        /// characters are not lost to numeric parsing. Quoting on write keeps any comma inside it
        /// from splitting the column.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string BankAccountNo;

        /// <summary>
        /// Every decimal column passes true to DecimalOrZeroConverter's constructor. That converter
        /// alone decides how empty or malformed text becomes a value, so a change to it affects all
        /// of these columns at once.
        /// </summary>
        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AccumulatedGain;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsAmountsSection1023_06j;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CompensationInjuriesSection1031_01b;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsNonDeductibleRetirementAccts;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CompensationLiquidationCloseBusinessAct80_May30_1976;

        /// <summary>
        /// The SubjectAlternativeTax variant is its own column right after the base amount, not a
        /// flag on it. A line must still supply both positions even when only one of them has a
        /// value.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal RentResidentialProperty;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherPayments;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherPaymentsAlternativeTax;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherPaymentsNotAlternativeTax;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal InterestObligationsUSA;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal InterestObligationsPR;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal InterestMortgage;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal InterestMortgageSubjectAlternativeTax;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherInterest;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherInterestSubjectAlternativeTax;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherInterestNotSubjectAlternateBasicTax;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DividendsCooperative;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DividendsCooperativeAlternativeTax;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DividendsInternationalInsurer;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DebtDischarge;

        /// <summary>
        /// The four flags are non-nullable bools converted by BooleanConverter, which gets no
        /// constructor argument here. A bool cannot record "not given", so a record holds whatever
        /// the converter produces for an empty column.
        /// </summary>
        [FieldConverter(typeof (BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool Bankruptcy;

        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool Insolvence;

        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool StudentLoan;

        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool MortgageLoan;

        /// <summary>
        /// The decimal amounts resume after the flags. Adding or removing a flag above moves these
        /// columns, so every producer and consumer of the file must follow the same order.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DividendsExemptBusinessesNotAlternateBasicTax;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DividendsAct142017;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherDividends;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherDividendsAlternateBasicTax;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal OtherDividendsNotAlternateBasicTax;
    }

    //<%--filestructure PaymentI480_6DTextImportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_6DTextImportStructure : PaymentI480_6DTextExportStructure
    {
        /// <summary>
        /// When reading, this absorbs any columns after OtherDividendsNotAlternateBasicTax and
        /// stays at its default when there are none. It must remain the final field.
        /// </summary>
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
