/*
 * Describes one 2500-character payee record for FileHelpers. Each public field fills the number of
 * characters in its FieldFixedLength attribute, and declaration order sets its columns. The record
 * opens with the control number and the withholding agent block, then the payee block and the form
 * and record type markers. A run of twelve-character amount columns follows, broken by reserved
 * ZBlanks gaps, then the payee's split name parts, more amounts, and correction data at the end.
 * Numeric columns go through the converters named in their attributes, and each converter is given
 * the column width as its argument.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// Positions come only from field order and widths, so inserting, removing or resizing a field
    /// shifts every later column; the widths here sum to exactly 2500.
    /// </summary>
    [FixedLengthRecord]
    public class I4807_RecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;
        /// <summary>
        /// Occupies columns 2–10; the converter receives 9, the same width as the attribute, and
        /// the two have to stay equal for the column to line up.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;
        /// <summary>
        /// A plain int with no converter in a one-character column, so only single-digit values
        /// fit.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;
        [FieldFixedLength(1)]
        public string ZBlanks2;
        [FieldFixedLength(1)]
        public string DocumentType;
        [FieldFixedLength(2)]
        public string ZBlanks3;
        [FieldFixedLength(4)]
        public string TaxYear;
        [FieldFixedLength(8)]
        public string ZBlanks4;
        [FieldFixedLength(2)]
        public string ZBlanks5;
        /// <summary>
        /// Agent EIN occupies columns 30–38, followed by the name and a postal address split into
        /// two street lines, city, state, ZIP and ZIP extension.
        /// </summary>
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
        /// The payee block begins at column 165 with the SSN, adds a 20-character IRA account
        /// number, then repeats the agent's name and address widths.
        /// </summary>
        [FieldFixedLength(9)]
        public string PayeeSSN;
        [FieldFixedLength(20)]
        public string IraAccountNo;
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
        /// Initial values make every new instance carry the form marker at column 319 and the
        /// record marker at column 320 without the caller setting them.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "4";
        [FieldFixedLength(1)]
        public string RecordType = "1";

        /// <summary>
        /// Amount columns start at column 321; each is twelve characters wide and formatted by the
        /// converter named in its attribute.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalBalanceBeginningYear;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ContributionsTaxableYear;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RolloverContributions;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RolloverWithdrawals;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RefundExcessContributions;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PenaltyWithheld;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldFromInterest;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldIncomeFromSourcesWithinPuertoRico;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldIncomeFromGovernmentPensioners;
        /// <summary>
        /// Reserved blanks at columns 429–452 separate the first nine amounts from the next eleven.
        /// </summary>
        [FieldFixedLength(24)]
        public string ZBlanks8;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldSourceNonResidents;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Contributions;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal VoluntaryContributions;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ExemptInterest;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestFinancialInstitution;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal IncomeWithinPR;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherIncome;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentPensionersContributions;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ElegibleInterest;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentPensionersOtherIncome;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentPensionersTotal;
        [FieldFixedLength(36)]
        public string ZBlanks9;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Prepaid10PctSection1081_06;
        /// <summary>
        /// Sits at columns 633–644 and is stored as assigned; nothing in this class adds the amount
        /// columns into it.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Total;
        [FieldFixedLength(60)]
        public string ZBlanks10;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Prepaid5PctSection1081_06;

        [FieldFixedLength(45)]
        public string ZBlanks11;
        /// <summary>
        /// The split name parts start at column 762 and hold 15, 15, 20 and 20 characters, separate
        /// from the single 30-character PayeeName at column 194.
        /// </summary>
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
        public decimal TaxWithheldEconomicEmergency;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyTaxableAmount;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyExemptAmount;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyExemptInterest;
        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyTotal;
        /// <summary>
        /// The widest gap, columns 892–2433, lies between the economic emergency amounts and
        /// Prepaid8PctSection1023_23.
        /// </summary>
        [FieldFixedLength(1542)]
        public string ZBlanks12;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Prepaid8PctSection1023_23;

        /// <summary>
        /// Correction data close the record: this control number at columns 2446–2454 and a
        /// 40-character reason at 2455–2494.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)]
        public string ReasonForChange;
        /// <summary>
        /// Fills columns 2495–2500 to end the record at 2500 characters; it is declared decimal but
        /// is given the integer converter with width 6.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;
    }
}
