/*
 * Defines one fixed-width record of 2500 characters that FileHelpers reads or writes by placing
 * the public fields end to end in declaration order, each taking exactly its FieldFixedLength
 * characters. String fields use the library's own handling, while amounts, counts and zero fillers
 * go through IntegerFixedLengthConverter or DecimalFixedLengthConverter, each passed the same
 * width as its field. Blank and zero filler fields occupy the positions between data fields, so
 * every value lands at a fixed offset. The first 318 characters and the last 139 characters match
 * I4806CRecordStructure field for field, and so does the position of the split payee name.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// FixedLengthRecord means there are no delimiters and position alone separates fields, so
    /// inserting, removing, reordering or resizing any field shifts every later field and changes
    /// the 2500-character total.
    /// </summary>
    [FixedLengthRecord]
    public class I4806BRecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// The converter is given 9, the same number as FieldFixedLength; every converted field
        /// here follows that pairing, so a width change must update both numbers.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        /// <summary>
        /// TypeIdPayee is an int with no FieldConverter, so FileHelpers' built-in int conversion
        /// handles its single character, unlike the other numeric fields that use the project
        /// converters.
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

        [FieldFixedLength(9)]
        public string ZBlanks4;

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
        /// This filler is a decimal that is never assigned here, so it holds the language default
        /// of zero when passed to the integer converter over its 44 characters.
        /// </summary>
        [FieldFixedLength(44)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 44)]
        public decimal ZerosFiller1;

        /// <summary>
        /// Amounts come in pairs: a 12-character paid amount followed by its 10-character withheld
        /// amount, 22 characters per pair; for example, PaymentsJudicial occupies offsets 362 to
        /// 373 and WithheldPaymentsJudicial occupies 374 to 383.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal PaymentsJudicial;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldPaymentsJudicial;

        [FieldFixedLength(44)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 44)]
        public decimal ZerosFiller2;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal InterestSection04;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldInterestSection04;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal DividendsWithhold15;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsWithhold15;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal DividendsIndustrial;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsIndustrial;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal InterestSection05B;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldInterestSection05B;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal OtherPayments;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldOtherPayments;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal CompensationPaidSport;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldCompensationPaidSport;

        /// <summary>
        /// This 199-character blank moves the offset from 560 to 759, so the four name parts start
        /// at the same position as in I4806CRecordStructure.
        /// </summary>
        [FieldFixedLength(199)]
        public string ZBlanks8;

        /// <summary>
        /// The four name parts take 15+15+20+20 = 70 characters, ending at offset 828, and are
        /// separate from the 30-character PayeeName kept earlier in the record.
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
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal DividendsSubjectPreferentialRateSpecialAct;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsSubjectPreferentialRateSpecialAct;

        /// <summary>
        /// This is a 3-character percentage held as a decimal but written with the integer
        /// converter, like the zero fillers.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 3)]
        public decimal DividendsPercent;

        [FieldFixedLength(24)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 24)]
        public decimal ZerosFiller3;

        [FieldFixedLength(12)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 12)]
        public decimal DividendsAct142017;

        [FieldFixedLength(10)]
        [FieldConverter(typeof (DecimalFixedLengthConverter), 10)]
        public decimal WithheldDividendsAct142017;

        [FieldFixedLength(24)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 24)]
        public decimal ZerosFiller4;

        /// <summary>
        /// At 1436 characters this blank is the largest gap; it ends at offset 2359, so
        /// CapitalAsset falls at 2360 and the 139-character trailing block shared with
        /// I4806CRecordStructure starts at 2361.
        /// </summary>
        [FieldFixedLength(1436)]
        public string ZBlanks9;

        [FieldFixedLength(1)]
        public string CapitalAsset;

        [FieldFixedLength(1)]
        public string PayeeIdTypeOriginal;

        [FieldFixedLength(11)]
        public string PayeeIdOriginal;
        [FieldFixedLength(50)]
        public string PayerEmail;

        [FieldFixedLength(20)]
        public string PayerPhoneNumber;

        /// <summary>
        /// This uses the same 9-character integer conversion as ControlNumber, placed at offsets
        /// 2443 to 2451.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        [FieldFixedLength(6)]
        [FieldConverter(typeof (IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller5;

        /// <summary>
        /// The field initializers give each new instance these values, so a writer that never sets
        /// them still ends every record with "3" followed by "1" at offsets 2498 and 2499.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "3";

        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
