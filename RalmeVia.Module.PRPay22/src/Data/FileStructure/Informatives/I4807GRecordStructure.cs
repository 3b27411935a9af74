/*
 * Lays out one 2,500-character fixed-width record for the FileHelpers engine, which maps the
 * public fields in declaration order to consecutive columns of the FieldFixedLength widths. Column
 * positions therefore depend on field order, and the ZBlanks6 filler balances the record to 2,500.
 * Unlike the amount-only lines in similar layouts, several Line fields here are text.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// I4807-G
    /// Corrected and Error segment
    /// </summary>
    [FixedLengthRecord()]
    public class I4807GRecordStructure
    {
        [FieldFixedLength(1)]public string ZBlanks1;
        /// <summary>
        /// Columns 2–10; the width given to the converter must match the field width.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;
        [FieldFixedLength(2)]public string ZBlanks2;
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
        [FieldFixedLength(50)]public string PayerEmail;
        [FieldFixedLength(20)]public string PayerPhoneNumber;
        [FieldFixedLength(2)]public string ZBlanks5;
        /// <summary>
        /// A one-column int at 235, so only a single digit fits; the 11-column payee SSN follows at
        /// 236–246.
        /// </summary>
        [FieldFixedLength(1)]public int TypeIdPayee;
        [FieldFixedLength(11)]public string PayeeSSN;
        [FieldFixedLength(30)]public string PayeeName;
        [FieldFixedLength(15)]public string PayeeFirstName;
        [FieldFixedLength(15)]public string PayeeMiddleName;
        [FieldFixedLength(20)]public string PayeeLastName;
        [FieldFixedLength(20)]public string PayeeSecondLastName;
        [FieldFixedLength(35)]public string PayeePostalAddressLine1;
        [FieldFixedLength(35)]public string PayeePostalAddressLine2;
        [FieldFixedLength(13)]public string PayeePostalCity;
        [FieldFixedLength(2)]public string PayeePostalState;
        [FieldFixedLength(5)]public string PayeePostalZip;
        [FieldFixedLength(4)]public string PayeePostalZipExt;

        /// <summary>
        /// Line1, Line2 and Line3 are single text columns at 441, 442 and 463, with the 20-column
        /// Line2Other between them at 443–462.
        /// </summary>
        [FieldFixedLength(1)]
        public string Line1;
        [FieldFixedLength(1)]
        public string Line2;
        [FieldFixedLength(20)]
        public string Line2Other;
        [FieldFixedLength(1)]
        public string Line3;
        /// <summary>
        /// Amounts Line4–Line6 fill columns 464–508, and the 50-column text Line7 follows at
        /// 509–558.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line4;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line5;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Line6;
        [FieldFixedLength(50)]
        public string Line7;

        /// <summary>
        /// 558 + 1873 = 2431, so the trailing fields start at column 2432 and the record ends at
        /// 2500.
        /// </summary>
        [FieldFixedLength(1873)]public string ZBlanks6;
        [FieldFixedLength(1)]public string PayeeIdTypeOriginal;
        [FieldFixedLength(11)]public string PayeeIdOriginal;
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;
        [FieldFixedLength(40)]public string ReasonForChange;
        [FieldFixedLength(6)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 6)]
        public decimal ZerosFiller5;
        /// <summary>
        /// The defaults stamp form code N and record type 1 on new records; when reading, the
        /// engine overwrites them with the file's values.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "N";
        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
