using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// FileHelpers reads and writes fields in declaration order, so each field's position in the
    /// line is the sum of the widths before it; reordering, inserting or resizing any field shifts
    /// every later column. The record starts at column 217, so the columns before it come from
    /// elsewhere.
    /// </summary>
    [FixedLengthRecord]
    public class I4806BRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1; // Blanks. Columns: 217-217
        /// <summary>
        /// The integer converter writes the number into exactly 9 columns; a control number needing
        /// more digits cannot fit the field.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber; // Unique Document identification. Columns: 218-226
        /// <summary>
        /// Only one column wide, so only a single digit fits even though the comment mentions a
        /// two-digit code.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee; // **Future Use** Type of ID (For 2001 and subsequent use: If ID is SSN Enter 01
        // Columns: 227-227
        [FieldFixedLength(1)]
        public string ZBlanks2; // Blank. Columns: 228-228
        /// <summary>
        /// Left as a plain string, so whatever the caller assigns is written as is, padded or cut
        /// to one column.
        /// </summary>
        [FieldFixedLength(1)]
        public string DocumentType; // Type of Return: Enter 0 (Zero) 
        // Columns: 229-229
        [FieldFixedLength(2)]
        public string ZBlanks3; // Blanks. Columns: 230-231
        [FieldFixedLength(4)]
        public string TaxYear; // Tax Year. Columns: 232-235 
        [FieldFixedLength(8)]
        public string ZBlanks4; // Blank. Columns: 236-243
        [FieldFixedLength(2)]
        public string ZBlanks5; // For Use By Payer – Enter the DAS ID Code assigned for Puerto Rico
        // Columns: 244-245
        [FieldFixedLength(9)]
        public string WithholdingAgentEin; // Puerto Rico EIN. Columns: 246-254
        [FieldFixedLength(30)]
        public string WithholdingAgentName; // Withholding Agent Name. Columns: 255-284
        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1; // Postal Address Line 1. Columns: 285-319
        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2; // Postal Address Line 2. Columns: 320-354
        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity; // Postal City. Columns: 355-367
        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState; // Postal State. Columns: 368-369
        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip; // Postal ZIP Code. Columns: 370-374
        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt; // Postal ZIP Extension. Columns: 375-378
        [FieldFixedLength(2)]
        public string ZBlanks6; // Blanks (Columns: 379-380) 
        // Numbers 381-533 Payee information
        [FieldFixedLength(9)]
        public string PayeeSSN; // PayeeSSN. Column: 381-389
        [FieldFixedLength(20)]
        public string BankAccountNo; // **Future Use** 
        // Bank Account Number. Columns: 390-409
        [FieldFixedLength(30)]
        public string PayeeName; // Payee Name.
        // Columns: 410-439 
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine1; // Postal Address Line 1. Columns: 440-474 
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine2; // Postal Address Line 2. Columns: 475-509
        [FieldFixedLength(13)]
        public string PayeePostalCity; // Postal City. Columns: 510-522
        [FieldFixedLength(2)]
        public string PayeePostalState; // Postal State. Columns: 523-524 
        [FieldFixedLength(5)]
        public string PayeePostalZip; // Postal ZIP Code. Columns: 525-529
        [FieldFixedLength(4)]
        public string PayeePostalZipExt; // Postal ZIP Extension. Columns: 530-533
        // Payments and withheld amounts
        [FieldFixedLength(1)]
        public string ZBlanks7; // Blanks (Columns: 534) 
        /// <summary>
        /// Amounts go through the decimal converter with the same width as the field, so the amount
        /// width, including any implied cents, is set by the converter; payments use 12 columns and
        /// withheld amounts 10.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PmtsSvrsRendByIndividuals;
        // PmtsSvrsRendByIndividuals. Columns: 535-546 
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldPmtsSvrsRendByIndividuals; // Withheld
        // Columns: 547-556 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PmtsSvrsRendByCorporationsAndPartnerships;
        // Payments Svrs Rend By Corporations And Partnerships. Columns: 557-568
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldPmtsSvrsRendByCorporationsAndPartnerships; // Withheld
        // Columns: 569-578 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PmtsJudicialOrExtraJudicialIndemn;
        // Payment Judicial Or ExtraJudicial Indemni. Columns: 579-590 
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldPmtsJudicialOrExtraJudicialIndemn; // Withheld
        // Columns: 591-600 
        [FieldFixedLength(44), FieldConverter(typeof(IntegerFixedLengthConverter), 44)]
        public decimal ZerosFiller0;
        // Columns: 601-644
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestUnderSection1023_04; // Columns: 645-656
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldInterestUnderSection1023_04; // Withheld
        // Columns: 657-666 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Dividends15; // Columns: 667-678
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividends15; // Withheld 
        // Columns: 679-688
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsIndustrialDevelopIncome; // Columns: 689-700
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsIndustrialDevelopIncome; // Withheld 
        // Columns: 701-710
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestUnderSection1023_05b; // Columns: 711-722
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldInterestUnderSection1023_05b;  // Withheld
        // Columns: 723-732 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherPayments;
        // Columns: 733-744
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldOtherPayments; // Withheld
        // Columns: 745-754 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CompensationPaidByIntlAsscFedSportTeam;
        // Columns: 755-766
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldCompensationPaidByIntlAsscFedSportTeam; // Withheld
        // Columns: 767-776 
        [FieldFixedLength(1)]
        public string WaiverType; // Waiver Type Columns: 777-777 
        [FieldFixedLength(20)]
        public string WaiverNumber; // Waiver Number Columns: 778-797 
        /// <summary>
        /// Keeps the payee name parts starting at column 976, in line with the other informative
        /// layout in this module.
        /// </summary>
        [FieldFixedLength(178)]
        public string ZBlanks8; // Blanco (Columns: 798-975) 
        [FieldFixedLength(15)]
        public string PayeeFirstName; // First name of the person that has a Social Security Number. Columns: 976-990 
        [FieldFixedLength(15)]
        public string PayeeMiddleName; // Middle name of the person that has a Social Security Number Columns: 991-1005 
        [FieldFixedLength(20)]
        public string PayeeLastName; // Last name of the person that has a Social Security Number Columns: 1006-1025
        [FieldFixedLength(20)]
        public string PayeeSecondLastName; // Second last name of the person that has a Social Security Number Columns: 1026-1045 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsUnderSpecialAct; // Columns: 1046-1057
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsUnderSpecialAct; // Withheld 
        // Columns: 1058-1067
        [FieldFixedLength(3), FieldConverter(typeof(IntegerFixedLengthConverter), 3)]
        public decimal PercentDividendsUnderSpecialAct; // Columns: 1068-1070 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal IndividualExpenses; // Columns: 1071-1082 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CorporationExpenses; // Columns: 1083-1094
        // Income from Dividends in Accordance with the Industrial Incentives Code for the
        // Commonwealth of Puerto Rico of 2017 – Section 1041.07 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsAct142017; // Columns: 1095-1106
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsAct142017; // Columns: 1107-1116 
        /// <summary>
        /// Pads the record out to column 2659 so the correction fields always sit at 2660, whatever
        /// fields come before.
        /// </summary>
        [FieldFixedLength(1543)]
        public string ZBlanks9; // Blanco (Columns: 1117-2659) 

        /// <summary>
        /// Matters only on corrected documents; on an original return it stays 0 and is written as
        /// nine zero digits.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s; // Unique DAS Control Number (480) of Originally Filed Corrected 
        // Forms Only Columns: 2660-2668 
        [FieldFixedLength(40)]
        public string ReasonForChange; // For Corrected Documents Columns: 2669-2708 


        /// <summary>
        /// This filler also uses the integer converter, unlike the one at the same columns in the
        /// 480.6C layout.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;
        // Columns: 2709-2714
        [FieldFixedLength(1)]
        public string FormType = "3"; // Columns: 2715-2715
        /// <summary>
        /// The last column is 2716, so a full record line is 2500 characters counting from column
        /// 217.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1"; // Columns: 2716-2716
    }
}
