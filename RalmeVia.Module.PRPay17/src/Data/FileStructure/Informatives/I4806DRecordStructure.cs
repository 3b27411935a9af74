/*
 * Defines one fixed-width 2500-character line that FileHelpers reads or writes. It covers a
 * withholding agent, a payee, a run of 12-character amounts, split payee names and correction
 * data. FileHelpers maps the public fields to columns in declaration order, so each width fixes
 * where every later field starts. Amount and control-number columns go through the module's
 * IntegerFixedLengthConverter or DecimalFixedLengthConverter, each given the same width as its
 * column. All other columns use FileHelpers' default conversion.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// The widths add up to 2500: the agent block ends at column 162, the payee block at 317, the
    /// amounts through DebtDischarge at 602, and the trailing type codes sit at columns 2499 and
    /// 2500.
    /// </summary>
    [FixedLengthRecord]
    public class I4806DRecordStructure
    {
        /// <summary>
        /// Nothing in this class assigns the ZBlanks fields. They only reserve gaps such as column
        /// 1, so changing any width here moves every later column.
        /// </summary>
        [FieldFixedLength(1)] public string ZBlanks1;
        /// <summary>
        /// The converter's width argument repeats FieldFixedLength, so both numbers must change
        /// together. The value occupies columns 2-10.
        /// </summary>
        [FieldFixedLength(9)] [FieldConverter(typeof(IntegerFixedLengthConverter), 9)] public long ControlNumber;
        /// <summary>
        /// An int in a one-column field with no converter, so only a single-digit value fits the
        /// width.
        /// </summary>
        [FieldFixedLength(1)] public int TypeIdPayee;
        [FieldFixedLength(1)] public string ZBlanks2;
        [FieldFixedLength(1)] public string DocumentType;
        [FieldFixedLength(2)] public string ZBlanks3;
        /// <summary>
        /// Kept as a four-character string at columns 16-19 rather than a number.
        /// </summary>
        [FieldFixedLength(4)] public string TaxYear;
        [FieldFixedLength(8)] public string ZBlanks4;
        [FieldFixedLength(2)] public string ZBlanks5;
        /// <summary>
        /// The withholding agent block runs from column 30 (EIN, 30-38) through the ZIP extension
        /// ending at 162.
        /// </summary>
        [FieldFixedLength(9)] public string WithholdingAgentEin;
        [FieldFixedLength(30)] public string WithholdingAgentName;
        [FieldFixedLength(35)] public string WithholdingAgentPostalAddressLine1;
        [FieldFixedLength(35)] public string WithholdingAgentPostalAddressLine2;
        [FieldFixedLength(13)] public string WithholdingAgentPostalCity;
        [FieldFixedLength(2)] public string WithholdingAgentPostalState;
        [FieldFixedLength(5)] public string WithholdingAgentPostalZip;
        [FieldFixedLength(4)] public string WithholdingAgentPostalZipExt;
        [FieldFixedLength(2)] public string ZBlanks6;
        /// <summary>
        /// After the two-column gap at 163-164, the payee SSN takes 165-173 and the bank account
        /// takes 174-193.
        /// </summary>
        [FieldFixedLength(9)] public string PayeeSSN;
        [FieldFixedLength(20)] public string BankAccountNo;
        [FieldFixedLength(30)] public string PayeeName;
        [FieldFixedLength(35)] public string PayeePostalAddressLine1;
        [FieldFixedLength(35)] public string PayeePostalAddressLine2;
        [FieldFixedLength(13)] public string PayeePostalCity;
        [FieldFixedLength(2)] public string PayeePostalState;
        [FieldFixedLength(5)] public string PayeePostalZip;
        [FieldFixedLength(4)] public string PayeePostalZipExt;
        [FieldFixedLength(1)] public string ZBlanks7;
        /// <summary>
        /// Each amount is 12 columns wide. AccumulatedGain takes 319-330 and the next ones follow
        /// back to back.
        /// </summary>
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal  AccumulatedGain;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal  DistributionsAmountsSection1023_06j;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal CompensationInjuriesSection1031_01b;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal DistributionsNonDeductibleRetirementAccts;
        [FieldFixedLength(24)] public string ZBlanks8;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal CompensationLiquidationCloseBusinessAct80_May30_1976;
        [FieldFixedLength(44)] public string ZBlanks9;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal RentResidentialProperty;
        [FieldFixedLength(12)] public string ZBlanks10;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherPayments;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherPaymentsAlternativeTax;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal InterestObligationsUSA;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal InterestObligationsPR;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal InterestMortgage;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherInterest;
        /// <summary>
        /// A numeric filler typed decimal but given the integer converter. Nothing here assigns it,
        /// so it stays at 0 unless set elsewhere.
        /// </summary>
        [FieldFixedLength(12)] [FieldConverter(typeof(IntegerFixedLengthConverter), 12)] public decimal ZerosFiller1;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal DividendsCooperative;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal DividendsInternationalInsurer;
        [FieldFixedLength(12)] [FieldConverter(typeof(IntegerFixedLengthConverter), 12)] public decimal ZerosFiller2;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal DebtDischarge;
        /// <summary>
        /// Covers 603-759, so the name parts start at column 760, the same column used in the 4807A
        /// and 4807B layouts.
        /// </summary>
        [FieldFixedLength(157)] public string ZBlanks11;
        /// <summary>
        /// The four name parts take 15+15+20+20 = 70 columns, 760-829, separate from the 30-column
        /// PayeeName.
        /// </summary>
        [FieldFixedLength(15)] public string PayeeFirstName;
        [FieldFixedLength(15)] public string PayeeMiddleName;
        [FieldFixedLength(20)] public string PayeeLastName;
        [FieldFixedLength(20)] public string PayeeSecondLastName;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherInterestNotSubjectAlternateBasicTax;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal DividendsExemptBusinessesNotAlternateBasicTax;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherDividends;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherDividendsAlternateBasicTax;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherDividendsNotAlternateBasicTax;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal OtherPaymentsNotAlternativeTax;
        /// <summary>
        /// A three-character string at 902-904, placed between two amount columns.
        /// </summary>
        [FieldFixedLength(3)] public string ExemptionCode;
        [FieldFixedLength(12)] [FieldConverter(typeof(DecimalFixedLengthConverter), 12)] public decimal DividendsAct142017;
        /// <summary>
        /// Pads 917-2443, so the correction fields start at 2444 as in the other two layouts.
        /// </summary>
        [FieldFixedLength(1527)] public string ZBlanks12;
        /// <summary>
        /// Columns 2444-2452. ReasonForChange follows at 2453-2492.
        /// </summary>
        [FieldFixedLength(9)] [FieldConverter(typeof(IntegerFixedLengthConverter), 9)] public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)] public string ReasonForChange;
        [FieldFixedLength(6)] [FieldConverter(typeof(IntegerFixedLengthConverter), 6)] public decimal ZerosFiller3;
        /// <summary>
        /// Column 2499. A new instance carries "X" unless it is reassigned. The other two layouts
        /// use "6" and "7" at this same column.
        /// </summary>
        [FieldFixedLength(1)] public string FormType = "X";
        /// <summary>
        /// The last column, 2500.
        /// </summary>
        [FieldFixedLength(1)] public string RecordType = "1";
    }
}
