using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    /// <summary>
    /// Transaction Request File Layout for 480.8 Corrected Recipient Information
    /// </summary>
    [FixedLengthRecord]
    public class I4806ARecordStructure
    {
        /// <summary>
        /// FileHelpers uses declaration order, so this sequence fixes each column position. The
        /// widths here must also add up to 2500.
        /// </summary>
        [FieldFixedLength(1)]
        public string RecordType = "1";             // 1, Value will always be 1 A
        [FieldFixedLength(1)]
        public string FormType = "2";               // 2, Value = 2 (480.8 Corrected), 1 N
        [FieldFixedLength(1)]
        public string ZBlanks1;                     // 3, Zero or Blank Fill, 1 AN
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;                  // 4-12, Assignd by WAGE, 9 N
        /// <summary>
        /// This has no converter and a width of 1, so only a single-digit value fits.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;                     // 13-13, Type of ID Number, 1 A [0 = SSN, 1 = ITIN, 2 = ATIN]
        [FieldFixedLength(1)]
        public string ZBlanks2;                     // 14-14, Zero or Blank Fill, 1 AN
        [FieldFixedLength(1)]
        public string DocumentType;                 // 15-15, Document Type, 8 = 480.8 (other than 4805 or 4806)
        [FieldFixedLength(2)]
        public string ZBlanks3;                     // 16-17, Zero or Blank Fill, 2 AN
        [FieldFixedLength(4)]
        public string TaxYear;                      // 18-21, Data Option Year, YYYY format, 4 N
        [FieldFixedLength(8)]
        public string ZBlanks4;                     // 22-29, Zero or Blank Fill, 8 AN
        [FieldFixedLength(2)]
        public string ZBlanks5;                     // 30-31, Zero or Blank Fill, 2 AN
        [FieldFixedLength(9)]
        public string PayerEin;                      // 32-40, Payer's EIN, 9 AN, Sample data: "613961792" or "ZZ-YYYYY" for non-US (2 + hyphen + 6 chars)
        [FieldFixedLength(30)]
        public string PayerName;                    // 41-70, Payer's Name, 30 AN, Sample data: "AAA" or blank for non-US
        [FieldFixedLength(35)]
        public string PayerPostalAddressLine1;      // 71-105, Payer's Mailing Address, 35 AN
        [FieldFixedLength(35)]
        public string PayerPostalAddressLine2;      // 106-140, Payer's Mailing Address, 35 AN
        [FieldFixedLength(13)]
        public string PayerPostalCity;              // 141-153, Payer's Mailing Address City, 13 AN
        [FieldFixedLength(2)]
        public string PayerPostalState;             // 154-155, Payer's Mailing Address State, 2 AN
        [FieldFixedLength(5)]
        public string PayerPostalZip;               // 156-160, Payer's Mailing Address Zip, 5 AN
        [FieldFixedLength(4)]
        public string PayerPostalZipExt;            // 161-164, Payer's Mailing Address Zip Extension, 4 AN
        [FieldFixedLength(2)]
        public string ZBlanks6;                     // 165-166, Zero or Blank Fill, 2 AN
        [FieldFixedLength(9)]
        public string PayeeSSN;                    // 167-175, Payee's TIN, 9 AN [Sample data: ""123453400""] => (right align, left zero fill)        
        [FieldFixedLength(20)]
        public string BankAccountNo;                // 176-195, Bank Account Number, 20 AN [Sample data: Account No or Zeroes]        
        [FieldFixedLength(30)]
        public string PayeeName;                    // 196-225, Payee Name, 30 AN
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine1;      // 226-260, Payee's Current Mailing Address Line 1, 35 AN
        [FieldFixedLength(35)]
        public string PayeePostalAddressLine2;      // 261-295, Payee's Current Mailing Address Line 2, 35 AN
        [FieldFixedLength(13)]
        public string PayeePostalCity;              // 296-308, Payee's Current Mailing Address City, 13 AN
        [FieldFixedLength(2)]
        public string PayeePostalState;             // 309-310, Payee's Current Mailing Address State, 2 AN
        [FieldFixedLength(5)]
        public string PayeePostalZip;               // 311-315, Payee's Current Mailing Address Zip Code, 5 AN
        [FieldFixedLength(4)]
        public string PayeePostalZipExt;            // 316-319, Payee's Current Mailing Address Zip Extension, 4 AN
        [FieldFixedLength(1)]
        public string ZBlanks7;                     // 320, 320 Zero or Blank Fill
        /// <summary>
        /// These amounts start right after column 320 and run in 12-column blocks. This one is
        /// 321-332 and the next is 333-344. Debt discharge ends at 452.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PmtsSvrsRendByIndividuals;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PmtsSvrsRendByCorporationsAndPartnerships;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CommissionsAndFees;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Rents;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestSection04;
        /// <summary>
        /// This 12-column block, 381-392, sits between two amounts. Removing it would shift
        /// dividends and every field after it.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ZerosFiller0;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Dividends;
        /// <summary>
        /// This 12-column block, 405-416, is typed as a string, unlike its neighbours. It keeps
        /// other payments starting at 417.
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks9;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherPayments;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GrossProceeds;
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DebtDischarge;
        /// <summary>
        /// The 309 blank columns fill 453 through 761, so the split name fields start at 762.
        /// </summary>
        [FieldFixedLength(309)]
        public string ZBlanks10;
        /// <summary>
        /// The name parts take 15, 15, 20 and 20 columns. That gives 762-776, 777-791, 792-811 and
        /// 812-831.
        /// </summary>
        [FieldFixedLength(15)]
        public string PayeeFirstName;
        [FieldFixedLength(15)]
        public string PayeeMiddleName;
        [FieldFixedLength(20)]
        public string PayeeLastName;
        [FieldFixedLength(20)]
        public string PayeeSecondLastName;
        /// <summary>
        /// Capital gain distributions fill 832-843. The two one-column exemption codes follow at
        /// 844 and 845.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal CapitalGainDistributions;
        [FieldFixedLength(1)]
        public string ExemptionCodeIndividual;
        [FieldFixedLength(1)]
        public string ExemptionCodeCorporation;
        /// <summary>
        /// This amount fills 846-857, the last data column before the trailing filler.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestSection05B;
        /// <summary>
        /// The 1588 blank columns fill 858 through 2445. If any earlier width changes, adjust this
        /// one so the control number still starts at 2446.
        /// </summary>
        [FieldFixedLength(1588)]
        public string ZBlanks11;
        /// <summary>
        /// This control number and the reason for change occupy the same columns as in the payer
        /// layout.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;    // 2446-2454, Original 480s Control Number (CAWR Number) 9 AN
        [FieldFixedLength(40)]
        public string ReasonForChange;              // 2455-2494, Reason for Change
        /// <summary>
        /// The width is passed both to FieldFixedLength and to the converter. Keep the two numbers
        /// equal so the record still ends at column 2500.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller1;                // 2495-2500, 2495 - 2500 Left Zeros Filled, 6 N
    }
}
