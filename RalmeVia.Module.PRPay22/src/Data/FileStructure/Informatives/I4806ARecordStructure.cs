/*
 * Lays out one fixed-width 480.6A information line for FileHelpers. Each public field is a slice
 * of its declared width, in declaration order, and the widths total 2500 characters, the same as
 * the 480.5 line. Payer identity and address come first, then the payee's ID, account, name and
 * address. A long run of 12-wide amount columns follows, broken up by zero fillers and "Z" blank
 * slots. After the payee's split name, more amount columns and a large blank area come
 * original-payee, merchant and payer contact fields. The line ends with the same amendment block
 * as the 480.5 line.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Declaration order is the layout. Any insertion, removal or width change shifts every later
    /// offset and must keep the total at 2500.
    /// </summary>
    [FixedLengthRecord()]
    public class I4806ARecordStructure
    {
        // 480.6A Information record
        // ===========================================================

        [FieldFixedLength(1)]
        public string RecordType = "1";  // Always "1"

        [FieldFixedLength(1)]
        public string ZBlanks1;  // All "Z" for Blank

        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// TypeIdPayee is an int with no FieldConverter, so FileHelpers' default conversion fills
        /// its one character, and only values 0 to 9 fit.
        /// </summary>
        [FieldFixedLength(1)]
        public int TypeIdPayee;

        [FieldFixedLength(1)]
        public string ZBlanks2;  // All "Z" for Blank

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(2)]
        public string ZBlanks3;  // All "Z" for Blank

        [FieldFixedLength(4)]
        public string TaxYear;

        /// <summary>
        /// ZBlanks4 spans nine characters, positions 21-29, so PayerIdType lands at position 30.
        /// </summary>
        [FieldFixedLength(9)]
        public string ZBlanks4;

        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(9)]
        public string PayerEin;

        [FieldFixedLength(30)]
        public string PayerName;

        [FieldFixedLength(35)]
        public string PayerPostalAddressLine1;

        [FieldFixedLength(35)]
        public string PayerPostalAddressLine2;

        [FieldFixedLength(13)]
        public string PayerPostalCity;

        [FieldFixedLength(2)]
        public string PayerPostalState;

        [FieldFixedLength(5)]
        public string PayerPostalZip;

        [FieldFixedLength(4)]
        public string PayerPostalZipExt;

        [FieldFixedLength(2)]
        public string ZBlanks6;  // All "Z" for Blank

        /// <summary>
        /// The payee block starts here: PayeeSSN at 166-174, BankAccountNo at 175-194, then
        /// PayeeName at 195-224.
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
        public string ZBlanks7;  // All "Z" for Blank

        /// <summary>
        /// From here on, each amount is a decimal run through DecimalFixedLengthConverter with its
        /// slot's width. ZerosFiller1 takes 320-343 and ZerosFiller5 takes 344-355, so Rents starts
        /// at 356.
        /// </summary>
        [FieldFixedLength(24)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 24)]
        public decimal ZerosFiller1;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ZerosFiller5;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Rents;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestSection04;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ZerosFiller2;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Dividends;

        /// <summary>
        /// ZBlanks8 (404-415) is a string among the decimal columns, so it has no converter.
        /// OtherPayments follows at 416-427.
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks8;  // All "Z" for Blank

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherPayments;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal GrossProceeds;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal DebtDischarge;

        /// <summary>
        /// ZBlanks9 fills 452-760, between DebtDischarge and the payee's split name.
        /// </summary>
        [FieldFixedLength(309)]
        public string ZBlanks9;  // All "Z" for Blank

        /// <summary>
        /// The split name slots are 15, 15, 20 and 20 wide, positions 761-830. They are kept apart
        /// from the 30-character PayeeName.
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
        public decimal CapitalGainDistributions;

        [FieldFixedLength(2)]
        public string ZBlanks10;  // All "Z" for Blank

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal InterestSection05B;

        /// <summary>
        /// ZerosFiller3 spans 857-942 and gets the decimal converter at width 86, matching its
        /// FieldFixedLength.
        /// </summary>
        [FieldFixedLength(86)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 86)]
        public decimal ZerosFiller3;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal Royalties;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ZerosFiller6;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ZerosFiller7;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ProfessionalAssociationsFees;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal ZerosFiller8;  // All zeros

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal HomeownersAssociationsFeesPaid;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal OtherInterests;

        [FieldFixedLength(12)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions;

        /// <summary>
        /// ZBlanks13 covers 1039-2351. This places FormType at 2352 and PayeeIdTypeOriginal at
        /// 2353.
        /// </summary>
        [FieldFixedLength(1313)]
        public string ZBlanks13;  // All "Z" for Blank

        [FieldFixedLength(1)]
        public string FormType = "2"; // This will always be the string "2" for the 480.6 record

        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        [FieldFixedLength(11)]
        public string PayeeIdOriginal;

        /// <summary>
        /// PayeeIdOriginal (2354-2364) and PayeeMerchantNumber (2365-2375) are both 11 wide.
        /// PayerEmail and PayerPhoneNumber then run through 2445.
        /// </summary>
        [FieldFixedLength(11)]
        public string PayeeMerchantNumber;

        [FieldFixedLength(50)]
        public string PayerEmail;

        [FieldFixedLength(20)]
        public string PayerPhoneNumber;  // Payer Phone Number

        /// <summary>
        /// From 2446 on, this line matches the 480.5 layout exactly. The control number is at
        /// 2446-2454, ReasonForChange at 2455-2494 and a six-character zero filler at 2495-2500.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)]
        public string ReasonForChange;
        
        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller4;  // All zeros
    }
}
