/*
 * Describes one comma-delimited row for the PaymentI480_6D layout, read and written with
 * FileHelpers on top of the columns from PaymentBaseTextStructure. The row starts with a bank
 * account number as text, then runs through decimal amounts, a block of four flags, more amounts,
 * and a final flag paired with its amount. Amounts go through DecimalOrZeroConverter with the
 * argument true and flags through BooleanConverter, and every value is quoted on write and may be
 * bare on read.
 */
namespace RalmeVia.Module.PRPay24.Data.FileStructure.Export
{
    using FileHelpers;

    using RalmeVia.Module.PRPay24.Data.FileStructure.Converters;

    [DelimitedRecord(",")]
    public class PaymentI480_6DTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Kept as a string rather than a number, so leading zeros or non-digit characters in the
        /// file survive a round trip without any parsing.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string BankAccountNo;

        /// <summary>
        /// AccumulatedGain is the first amount column, directly after BankAccountNo, and the amount
        /// fields that follow must keep this order because columns are matched by position.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal AccumulatedGain;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DistributionsAmountsSection1023_06j;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal CompensationInjuriesSection1031_01b;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DistributionsNonDeductibleRetirementAccts;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal RentResidentialProperty;

        /// <summary>
        /// Line21 and Line20 are amount columns whose names stand as they are; their places in the
        /// row, Line21 here and Line20 near the end, link them to file positions, not the numbers
        /// in their names.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line21;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherPaymentsAlternativeTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherPaymentsNotAlternativeTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal InterestObligationsUSA;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal InterestObligationsPR;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal InterestMortgage;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal InterestMortgageSubjectAlternativeTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherInterest;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherInterestSubjectAlternativeTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherInterestNotSubjectAlternateBasicTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsCooperative;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsCooperativeAlternativeTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsInternationalInsurer;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DebtDischarge;

        /// <summary>
        /// Bankruptcy, Insolvence, StudentLoan and MortgageLoan are four consecutive flag columns
        /// after DebtDischarge, and they use BooleanConverter with no extra argument, unlike the
        /// amount fields that pass true to their converter.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool Bankruptcy;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool Insolvence;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool StudentLoan;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool MortgageLoan;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsExemptBusinessesNotAlternateBasicTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsAct142017;
        
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherDividends;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherDividendsAlternateBasicTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal OtherDividendsNotAlternateBasicTax;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal InterestOnBondsNotesOrOtherSection607056H;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsFromExemptBusinessUnderSection607056E;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Line20;

        /// <summary>
        /// DisabilityPension is a flag column and DisabilityPensionAmount is the amount column
        /// after it; the class keeps no rule linking them, so a row may hold a nonzero amount with
        /// the flag false or the reverse.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool DisabilityPension;

        /// <summary>
        /// Final column of the record; fields appended after it leave existing positions unchanged,
        /// though files without the added column would then be short one field.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DisabilityPensionAmount;
    }
}
