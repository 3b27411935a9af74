using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// Same fixed-width scheme as the 480.6B layout: fields are written in declaration order, so
    /// every column depends on the widths before it. The agent, payee and correction blocks use the
    /// same columns in both layouts, while the amount area differs.
    /// </summary>
    [FixedLengthRecord]
    public class I4806CRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1; // Blanks. Columns: 217-217
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber; // Unique Document identification. Columns: 218-226
        [FieldFixedLength(1)]
        public int TypeIdPayee; // **Future Use** Type of ID (For 2001 and subsequent use: If ID is SSN Enter 01
        // Columns: 227-227
        [FieldFixedLength(1)]
        public string ZBlanks2; // Blank. Columns: 228-228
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
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal SalariesWagesCompensations;
        // SalariesWagesCompensations. Columns: 535-546 
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldSalariesWagesCompensations; // Withheld
        // Columns: 547-556 
        [FieldFixedLength(22), FieldConverter(typeof(DecimalFixedLengthConverter), 22)]
        public decimal ZerosFiller1;
        // Columns: 557-578
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal SaleOfProperty; // Columns: 579-590
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldSaleOfProperty; // Withheld
        // Columns: 591-600 
        [FieldFixedLength(22), FieldConverter(typeof(DecimalFixedLengthConverter), 22)]
        public decimal ZerosFiller2;
        // Columns: 601-622
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Royalties; // Columns: 623-634
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldRoyalties; // Withheld 
        // Columns: 635-644
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Interest; // Columns: 645-656
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldInterest; // Withheld 
        // Columns: 657-666
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Rents; // Columns: 667-678
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldRents; // Withheld 
        // Columns: 679-688
        [FieldFixedLength(22)]
        public string ZBlanks8; // Blanks Columns: 689-710 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PublicShows; // Columns: 711-722
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldPublicShows; // Withheld 
        // Columns: 723-732
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Others; // Columns: 733-744
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldOthers; // Withheld 
        // Columns: 745-754
        [FieldFixedLength(12)]
        public string PayeeId; // Columns: 755-766  
        /// <summary>
        /// Blank padding of 88 columns that brings the next amount to column 855.
        /// </summary>
        [FieldFixedLength(88)]
        public string ZBlanks9; // Blanks Columns: 767-854  
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal RoyaltiesGreater10Pct; // Columns: 855-866
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldRoyaltiesGreater10Pct; // Withheld 
        // Columns: 867-876
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CompensationPaidByIntlAsscFedSportTeam;
        // Columns: 877-888
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldCompensationPaidByIntlAsscFedSportTeam; // Withheld
        // Columns: 889-898 
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Dividends10; // Columns: 899-910
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividends10; // Withheld 
        // Columns: 911-920
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Dividends15; // Columns: 921-932
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividends15; // Withheld 
        // Columns: 933-942
        [FieldFixedLength(33)]
        public string ZBlanks10; // Blanco (Columns: 943-975)         
        [FieldFixedLength(15)]
        public string PayeeFirstName; // First name of the person that has a Social Security Number. Columns: 976-990 
        [FieldFixedLength(15)]
        public string PayeeMiddleName; // Middle name of the person that has a Social Security Number Columns: 991-1005 
        [FieldFixedLength(20)]
        public string PayeeLastName; // Last name of the person that has a Social Security Number Columns: 1006-1025
        [FieldFixedLength(20)]
        public string PayeeSecondLastName; // Second last name of the person that has a Social Security Number Columns: 1026-1045   
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ServicesRenderedIndependentContractors;
        // Columns: 1046-1057
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldServicesRenderedIndependentContractors; // Withheld 
        // Columns: 1058-1067
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DividendsUnderSpecialAct; // Columns: 1068-1079
        [FieldFixedLength(10), FieldConverter(typeof(DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsUnderSpecialAct; // Withheld 
        // Columns: 1080-1089
        [FieldFixedLength(3), FieldConverter(typeof(IntegerFixedLengthConverter), 3)]
        public decimal DividendsPercent; // Columns: 1090-1092 
        [FieldFixedLength(3), FieldConverter(typeof(IntegerFixedLengthConverter), 3)]
        public decimal RoyaltiesPercent; // Columns: 1093-1095
        /// <summary>
        /// Pads to column 2659 so the correction fields start at 2660, as in the 480.6B layout.
        /// </summary>
        [FieldFixedLength(1564)]
        public string ZBlanks11; // Blanco (Columns: 1096-2659)             

        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s; // Unique DAS Control Number (480) of Originally Filed Corrected 
        // Forms Only Columns: 2660-2668 
        [FieldFixedLength(40)]
        public string ReasonForChange; // For Corrected Documents Columns: 2669-2708


        /// <summary>
        /// Uses the decimal converter over 6 columns where the 480.6B layout uses the integer
        /// converter for the same columns.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller3;
        // Columns: 2709-2714
        [FieldFixedLength(1)]
        public string FormType = "5"; // Columns: 2715-2715
        /// <summary>
        /// Record type "1" is shared by both layouts; the form type column before it is what tells
        /// them apart.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1"; // Columns: 2716-2716
    }
}
