/*
 * Describes one fixed-width line of 2500 characters that FileHelpers reads or writes field by
 * field, in declaration order, with each public field exactly as wide as its FieldFixedLength.
 * Text fields map straight to characters. Amounts pass through DecimalFixedLengthConverter and
 * control numbers through IntegerFixedLengthConverter, each given a width that matches its column.
 * The ZBlanks and ZerosFiller fields hold columns open so that later fields land at fixed offsets.
 * The last two fields have initializers, so a record built in code for writing already carries its
 * form and record type.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// FileHelpers finds each field's start column by adding up the widths above it, so inserting,
    /// removing, reordering or resizing any field moves every later column. The widths here add up
    /// to 2500; for example, ControlNumber spans columns 2 to 10 because the one-character ZBlanks1
    /// comes first.
    /// </summary>
    [FixedLengthRecord()]
    public class I4806DRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// The converter gets the same width, 9, as the column, so a change to one should be made
        /// to the other as well.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// No converter is attached, so FileHelpers' built-in integer handling applies to this
        /// single character, which leaves room for one digit only.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;

        [FieldFixedLength(1)]
        public string ZBlanks2;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(2)]
        public string ZBlanks3;

        /// <summary>
        /// TaxYear is kept as text, so its four characters pass through as given rather than being
        /// parsed as a number.
        /// </summary>
        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(9)]
        public string ZBlanks4;

        /// <summary>
        /// From PayerIdType to WithholdingAgentPostalZipExt, columns 29 to 162 hold the withholding
        /// agent's identity and address. They match I4806GRecordStructure width for width and in
        /// the same order.
        /// </summary>
        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip;

        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt;

        [FieldFixedLength(2)]
        public string ZBlanks6;

        /// <summary>
        /// PayeeSSN and BankAccountNo are strings, so any leading zeros stay as characters instead
        /// of going through a numeric conversion.
        /// </summary>
        [FieldFixedLength(9)]
        public string PayeeSSN;

        [FieldFixedLength(20)]
        public string BankAccountNo;

        [FieldFixedLength(30)]
        public string PayeeName;

        [FieldFixedLength(35)]
        public string PayeePostalAddressLine1;

        [FieldFixedLength(35)]
        public string PayeePostalAddressLine2;

        [FieldFixedLength(13)]
        public string PayeePostalCity;

        [FieldFixedLength(2)]
        public string PayeePostalState;

        [FieldFixedLength(5)]
        public string PayeePostalZip;

        [FieldFixedLength(4)]
        public string PayeePostalZipExt;

        [FieldFixedLength(1)]
        public string ZBlanks7;

        /// <summary>
        /// The amount block starts at column 319, after the single-character ZBlanks7, and each
        /// amount takes 12 columns. How a decimal turns into those 12 characters is decided by
        /// DecimalFixedLengthConverter.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal AccumulatedGain;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DistributionsAmountsSection1023_06j;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CompensationInjuriesSection1031_01b;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DistributionsNonDeductibleRetirementAccts;

        [FieldFixedLength(24)]
        public string ZBlanks8;

        /// <summary>
        /// The ZerosFiller fields go through IntegerFixedLengthConverter rather than the decimal
        /// converter. This one keeps columns 391 to 402 between the two blank runs.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 12)]
        public decimal ZerosFiller3;

        [FieldFixedLength(44)]
        public string ZBlanks9;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RentResidentialProperty;

        [FieldFixedLength(12)]
        public string ZBlanks10;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherPayments;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherPaymentsAlternativeTax;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestObligationsUSA;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestObligationsPR;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestMortgage;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherInterest;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 12)]
        public decimal ZerosFiller1;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsCooperative;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsInternationalInsurer;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 12)]
        public decimal ZerosFiller2;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DebtDischarge;

        /// <summary>
        /// This 157-character blank run ends at column 759, which places the payee's split name
        /// fields at columns 760 to 829.
        /// </summary>
        [FieldFixedLength(157)]
        public string ZBlanks11;

        [FieldFixedLength(15)]
        public string PayeeFirstName;

        [FieldFixedLength(15)]
        public string PayeeMiddleName;

        [FieldFixedLength(20)]
        public string PayeeLastName;

        [FieldFixedLength(20)]
        public string PayeeSecondLastName;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherInterestNotSubjectAlternateBasicTax;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsExemptBusinessesNotAlternateBasicTax;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherDividends;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherDividendsAlternateBasicTax;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherDividendsNotAlternateBasicTax;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherPaymentsNotAlternativeTax;

        /// <summary>
        /// ExemptionCode is three characters of text, at columns 902 to 904, set between two groups
        /// of 12-column amounts.
        /// </summary>
        [FieldFixedLength(3)]
        public string ExemptionCode;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsAct142017;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestOnBondsNotesOrOtherSection607056H;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsFromExemptBusinessUnderSection607056E;

        /// <summary>
        /// Line20 and Line21 are 12-column amounts like the rest, and Line21 ends at column 964.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Line20;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Line21;

        /// <summary>
        /// The 1397-character blank run fills columns 965 to 2361, so the fields that follow start
        /// at column 2362, just as they do in I4806GRecordStructure.
        /// </summary>
        [FieldFixedLength(1397)]
        public string ZBlanks12;

        /// <summary>
        /// PayeeIdTypeOriginal and PayeeIdOriginal, at columns 2362 to 2373, are plain text, while
        /// the control number further on at 2444 to 2452 is converted as an integer.
        /// </summary>
        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        [FieldFixedLength(11)]
        public string PayeeIdOriginal;

        [FieldFixedLength(50)]
        public string PayerEmail;

        [FieldFixedLength(20)]
        public string PayerPhoneNumber;

        /// <summary>
        /// This uses the same nine-column integer conversion as ControlNumber at the start of the
        /// line.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller4;

        /// <summary>
        /// FormType and RecordType fill the last two columns, 2499 and 2500. The initializers give
        /// new objects these values for writing, and reading a line replaces them with whatever the
        /// file holds there.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "X";

        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
