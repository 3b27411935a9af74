/*
 * Lays out one 2,500-character fixed-width record for the FileHelpers engine, which maps the
 * public fields to consecutive columns in declaration order, each exactly its FieldFixedLength
 * wide. Because column positions follow field order, inserting, removing or resizing a field
 * shifts everything after it unless ZBlanks6 absorbs the difference. Numeric fields pass their
 * width to the module's fixed-length converters, and text fields use the engine's defaults.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// I4807-F
    /// Corrected and Error segment
    /// </summary>
    [FixedLengthRecord()]
    public class I4807FRecordStructure
    {
        [FieldFixedLength(1)]public string ZBlanks1;
        /// <summary>
        /// Columns 2–10; the converter's width argument must match the field width.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;
        [FieldFixedLength(2)]public string ZBlanks2;
        [FieldFixedLength(1)]public string DocumentType;
        [FieldFixedLength(2)]public string ZBlanks3;
        [FieldFixedLength(4)]public string TaxYear;
        [FieldFixedLength(9)]public string ZBlanks4;
        /// <summary>
        /// The payee identification block starts at column 29: type at 29, EIN at 30–38, then name
        /// and address through column 162.
        /// </summary>
        [FieldFixedLength(1)]public string PayeeIdType;
        [FieldFixedLength(9)]public string PayeeEin;
        [FieldFixedLength(30)]public string PayeeName;
        [FieldFixedLength(35)]public string PayeePostalAddressLine1;
        [FieldFixedLength(35)]public string PayeePostalAddressLine2;
        [FieldFixedLength(13)]public string PayeePostalCity;
        [FieldFixedLength(2)]public string PayeePostalState;
        [FieldFixedLength(5)]public string PayeePostalZip;
        [FieldFixedLength(4)]public string PayeePostalZipExt;
        [FieldFixedLength(50)]public string PayeeEmail;
        [FieldFixedLength(20)]public string PayeePhoneNumber;
        [FieldFixedLength(2)]public string ZBlanks5;
        [FieldFixedLength(1)]public string PayerType;
        /// <summary>
        /// The payer identifier is 11 columns wide (236–246), unlike the 9-column EIN in the payee
        /// block.
        /// </summary>
        [FieldFixedLength(11)]public string PayerSSN;
        [FieldFixedLength(30)]public string PayerName;
        [FieldFixedLength(15)]public string PayerFirstName;
        [FieldFixedLength(15)]public string PayerMiddleName;
        [FieldFixedLength(20)]public string PayerLastName;
        [FieldFixedLength(20)]public string PayerSecondLastName;
        [FieldFixedLength(35)]public string PayerPostalAddressLine1;
        [FieldFixedLength(35)]public string PayerPostalAddressLine2;
        [FieldFixedLength(13)]public string PayerPostalCity;
        [FieldFixedLength(2)]public string PayerPostalState;
        [FieldFixedLength(5)]public string PayerPostalZip;
        [FieldFixedLength(4)]public string PayerPostalZipExt;
        [FieldFixedLength(1)]public string TypeOfClientBusiness;
        [FieldFixedLength(1)]public string TypeOfClientResidential;
        [FieldFixedLength(20)]public string PayerAccountNumber;
        [FieldFixedLength(10)]public string ZBlanks7;
        [FieldFixedLength(1)]public string Intermediary;
        [FieldFixedLength(1)]public string IntermediaryTypeId;
        /// <summary>
        /// Columns 475–483, read and written through the integer converter with a width of 9, just
        /// after the one-column Intermediary and IntermediaryTypeId flags at 473 and 474.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long IntermediaryId;
        [FieldFixedLength(50)]public string IntermediaryName;
        [FieldFixedLength(10)]public string ZBlanks8;

        /// <summary>
        /// The amount area starts at column 544; Line1 and Line2 are each followed by a one-column
        /// group-policy field, so Line1 spans 544–558, its flag 559, Line2 560–574, its flag 575,
        /// and Line3 begins at 576.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line1;
        [FieldFixedLength(1)]
        public string Line1GroupPolicy;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line2;
        [FieldFixedLength(1)]
        public string Line2GroupPolicy;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line3;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line4;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line5;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line6;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line7;

        /// <summary>
        /// Column 651, the last data column before the large filler.
        /// </summary>
        [FieldFixedLength(1)]
        public string FinancedPayment;
        /// <summary>
        /// This filler balances the record: 651 + 1780 = 2431, so the trailing original-record
        /// fields start at 2432 and end the record exactly at 2500.
        /// </summary>
        [FieldFixedLength(1780)]public string ZBlanks6;
        /// <summary>
        /// The trailing block uses the same columns as in the I4807-G layout: original payee ID
        /// type 2432, ID 2433–2443, original control number 2444–2452, reason 2453–2492, zero
        /// filler 2493–2498.
        /// </summary>
        [FieldFixedLength(1)]public string PayeeIdTypeOriginal;
        [FieldFixedLength(11)]public string PayeeIdOriginal;
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)]public string ReasonForChange;
        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller4;
        /// <summary>
        /// These defaults supply the codes when new records are written; reading replaces them with
        /// the file's characters.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "L";
        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
