/*
 * Maps one fixed-width 480.7 record for FileHelpers: each public field, in declaration order,
 * takes exactly the number of characters in its FieldFixedLength, and the widths sum to 2500, the
 * same total as I480PARecordStructure and I480SURecordStructure. Money fields are 12 characters
 * wide and go through DecimalFixedLengthConverter; the two control numbers and ZerosFiller1 go
 * through IntegerFixedLengthConverter. The ZBlanks fields carry no named data but hold later
 * fields at their offsets, so any width change moves every field after it unless a ZBlanks width
 * is adjusted by the same amount.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// SARIF 4807 Record Structure
    /// </summary>
    [FixedLengthRecord]
    public class I4807_RecordStructure
    {

        #region Internal Record Fields

        /// <summary>
        /// Occupies position 1, so ControlNumber starts at position 2.
        /// </summary>
        [FieldFixedLength(1)]
        public String ZBlanks1;
        /// <summary>
        /// Positions 2 to 10; the converter is given the same width of 9 as the field.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public Int64 ControlNumber;
        /// <summary>
        /// One-character Int32 with no converter, so FileHelpers' default integer conversion
        /// applies here, unlike the Int64 control numbers.
        /// </summary>
        [FieldFixedLength(1)]
        public Int32 TypeIdPayee;
        [FieldFixedLength(1)]
        public String PayeeResidentType;
        [FieldFixedLength(1)]
        public String DocumentType;
        [FieldFixedLength(2)]
        public String ZBlanks3;
        /// <summary>
        /// Positions 16 to 19, kept as text rather than a number.
        /// </summary>
        [FieldFixedLength(4)]
        public String TaxYear;
        [FieldFixedLength(9)]
        public String ZBlanks4;
        [FieldFixedLength(1)]
        public String PayerIdType;
        [FieldFixedLength(9)]
        public String WithholdingAgentEin;
        [FieldFixedLength(30)]
        public String WithholdingAgentName;
        [FieldFixedLength(35)]
        public String WithholdingAgentPostalAddressLine1;
        [FieldFixedLength(35)]
        public String WithholdingAgentPostalAddressLine2;
        [FieldFixedLength(13)]
        public String WithholdingAgentPostalCity;
        [FieldFixedLength(2)]
        public String WithholdingAgentPostalState;
        [FieldFixedLength(5)]
        public String WithholdingAgentPostalZip;
        [FieldFixedLength(4)]
        public String WithholdingAgentPostalZipExt;
        [FieldFixedLength(2)]
        public String ZBlanks6;
        /// <summary>
        /// Positions 165 to 173, right after the two ZBlanks6 characters that follow the agent's
        /// address block.
        /// </summary>
        [FieldFixedLength(9)]
        public String PayeeSSN;
        [FieldFixedLength(20)]
        public String IraAccountNo;
        [FieldFixedLength(30)]
        public String PayeeName;
        [FieldFixedLength(35)]
        public String PayeePostalAddressLine1;
        [FieldFixedLength(35)]
        public String PayeePostalAddressLine2;
        [FieldFixedLength(13)]
        public String PayeePostalCity;
        [FieldFixedLength(2)]
        public String PayeePostalState;
        [FieldFixedLength(5)]
        public String PayeePostalZip;
        [FieldFixedLength(4)]
        public String PayeePostalZipExt;
        [FieldFixedLength(1)]
        public String ZBlanks7;
        /// <summary>
        /// First of nine 12-character amounts filling positions 319 to 426; each passes the width
        /// 12 to DecimalFixedLengthConverter.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TotalBalanceBeginningYear;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ContributionsTaxableYear;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RolloverContributions;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RolloverWithdrawals;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RefundExcessContributions;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PenaltyWithheld;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldFromInterest;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldIncomeFromSourcesWithinPuertoRico;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldIncomeFromGovernmentPensioners;
        /// <summary>
        /// Positions 427 to 450, separating the first amount block from the second.
        /// </summary>
        [FieldFixedLength(24)]
        public String ZBlanks8;
        /// <summary>
        /// Starts a block of eleven 12-character amounts covering positions 451 to 582.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldSourceNonResidents;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Contributions;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal VoluntaryContributions;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ExemptInterest;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestFinancialInstitution;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal IncomeWithinPR;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherIncome;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentPensionersContributions;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ElegibleInterest;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentPensionersOtherIncome;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GovernmentPensionersTotal;
        /// <summary>
        /// Positions 583 to 618, before the prepaid and total amounts.
        /// </summary>
        [FieldFixedLength(36)]
        public String ZBlanks9;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Prepaid10PctSection1081_06;
        /// <summary>
        /// Positions 631 to 642; the value is not computed here, so whatever the caller assigns is
        /// written as is.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Total;
        [FieldFixedLength(60)]
        public String ZBlanks10;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Prepaid5PctSection1081_06;
        [FieldFixedLength(45)]
        public String ZBlanks11;
        /// <summary>
        /// First of four name parts spanning positions 760 to 829: 15, 15, 20 and 20 characters.
        /// </summary>
        [FieldFixedLength(15)]
        public String PayeeFirstName;
        [FieldFixedLength(15)]
        public String PayeeMiddleName;
        [FieldFixedLength(20)]
        public String PayeeLastName;
        [FieldFixedLength(20)]
        public String PayeeSecondLastName;
        /// <summary>
        /// First of five 12-character amounts covering positions 830 to 889.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal TaxWithheldEconomicEmergency;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyTaxableAmount;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyExemptAmount;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyExemptInterest;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal EconomicEmergencyTotal;
        [FieldFixedLength(1)]
        public String TypeOfFinancial;
        [FieldFixedLength(20)]
        public String PayeeForeignID;
        [FieldFixedLength(1)]
        public String FirstPrincipalResidence;
        /// <summary>
        /// The widest filler, positions 912 to 2349; it places PayeeIdTypeOriginal at 2350.
        /// </summary>
        [FieldFixedLength(1438)]
        public String ZBlanks12;
        [FieldFixedLength(1)]
        public String PayeeIdTypeOriginal;
        [FieldFixedLength(11)]
        public String PayeeIdOriginal;
        [FieldFixedLength(50)]
        public String WithholdingAgentEmail;
        [FieldFixedLength(20)]
        public String WithholdingAgentPhoneNumber;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Prepaid8PctSection1023_23;
        /// <summary>
        /// Positions 2444 to 2452, formatted like ControlNumber through IntegerFixedLengthConverter
        /// with width 9.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public Int64 ControlNumberOfOriginal480s;
        [FieldFixedLength(40)]
        public String ReasonForChange;
        /// <summary>
        /// Positions 2493 to 2498, a decimal field written through IntegerFixedLengthConverter with
        /// width 6.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;
        /// <summary>
        /// Position 2499; new instances start with this constant, so writers need not set it,
        /// though an assignment replaces it.
        /// </summary>
        [FieldFixedLength(1)]
        public String FormType = "4";
        /// <summary>
        /// Position 2500, the last character of the record, with a constant default like FormType.
        /// </summary>
        [FieldFixedLength(1)]
        public String RecordType = "1";

        #endregion Internal Record Fields
    }
}
