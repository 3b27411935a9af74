/*
 * Lays out one fixed-width record for the FileHelpers engine, which reads and writes the public
 * fields in declaration order, each exactly as wide as its FieldFixedLength value. Column position
 * comes from field order, not names, so adding, removing or reordering a field shifts every later
 * column. Widths sum to 2,500, ending with FormType at column 2499 and RecordType at 2500.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// I4807-E
    /// Corrected and Error segment
    /// </summary>
    [FixedLengthRecord()]
    public class I4807ERecordStructure
    {
        [FieldFixedLength(1)]public string ZBlanks1;
        /// <summary>
        /// Columns 2–10; the 9 passed to the converter repeats the field width, so the two must
        /// change together.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;
        /// <summary>
        /// A single-column int at column 11, so only a one-digit value fits the layout.
        /// </summary>
        [FieldFixedLength(1)]public int TypeIdPayee;
        [FieldFixedLength(1)]public string ZBlanks2;
        [FieldFixedLength(1)]public string DocumentType;
        [FieldFixedLength(2)]public string ZBlanks3;
        [FieldFixedLength(4)]public string TaxYear;
        [FieldFixedLength(9)]public string ZBlanks4;
        [FieldFixedLength(1)]public string PayerIdType;
        [FieldFixedLength(9)]public string WithholdingAgentEin;
        [FieldFixedLength(30)]public string WithholdingAgentName;
        [FieldFixedLength(35)]public string WithholdingAgentPostalAddressLine1;
        [FieldFixedLength(35)]public string WithholdingAgentPostalAddressLine2;
        [FieldFixedLength(13)]public string WithholdingAgentPostalCity;
        [FieldFixedLength(2)]public string WithholdingAgentPostalState;
        [FieldFixedLength(5)]public string WithholdingAgentPostalZip;
        [FieldFixedLength(4)]public string WithholdingAgentPostalZipExt;
        [FieldFixedLength(2)]public string ZBlanks5;
        /// <summary>
        /// The payee SSN is 9 columns wide here (174–182), whereas the payee SSN in the I4807-G
        /// layout is 11 wide.
        /// </summary>
        [FieldFixedLength(9)]public string PayeeSSN;
        [FieldFixedLength(30)]public string PayeeName;
        [FieldFixedLength(35)]public string PayeePostalAddressLine1;
        [FieldFixedLength(35)]public string PayeePostalAddressLine2;
        [FieldFixedLength(13)]public string PayeePostalCity;
        [FieldFixedLength(2)]public string PayeePostalState;
        [FieldFixedLength(5)]public string PayeePostalZip;
        [FieldFixedLength(4)]public string PayeePostalZipExt;
        [FieldFixedLength(15)]public string PayeeFirstName;
        [FieldFixedLength(15)]public string PayeeMiddleName;
        [FieldFixedLength(20)]public string PayeeLastName;
        [FieldFixedLength(20)]public string PayeeSecondLastName;
        /// <summary>
        /// Amounts run in 15-column slots from column 368; ZerosFiller4 takes a slot between Line1
        /// and Line2 only to reserve columns.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line1;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZerosFiller4;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line2;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line3;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line4;
        /// <summary>
        /// Declaration order, not the number in the name, sets position: Line6 occupies columns
        /// 443–457, ahead of Line5 at 458–472.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line6;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line5;

        /// <summary>
        /// This filler balances the record: the fields above end at column 472, and 472 + 1858 =
        /// 2330, which leaves 170 columns for the trailing fields, so a width change above must be
        /// offset here to keep 2,500.
        /// </summary>
        [FieldFixedLength(1858)]public string ZBlanks6;
        [FieldFixedLength(1)]public string PayeeIdTypeOriginal;
        [FieldFixedLength(11)]public string PayeeIdOriginal;
        [FieldFixedLength(11)]public string PayeeMerchantNumber;
        [FieldFixedLength(20)]public string PayerAccountNumber;
        [FieldFixedLength(50)]public string PayerEmail;
        [FieldFixedLength(20)]public string PayerPhoneNumber;
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)]public string ReasonForChange;
        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller5;
        /// <summary>
        /// The initializers give new records their form and record codes for writing; when reading,
        /// the engine overwrites them with the characters found in the file.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "K";
        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
