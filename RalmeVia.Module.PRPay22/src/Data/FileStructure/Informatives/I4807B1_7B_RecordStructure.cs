/*
 * Maps one 2500-column fixed-width text line to and from an object. FileHelpers places each public
 * field on the next run of columns in the order the fields are declared. String fields hold raw
 * text, blank runs or codes. Numeric fields go through the project's integer and decimal
 * fixed-length converters, and each converter gets the field's width as its first argument. Only
 * three amount fields come before the form count, so the blank run near the end is 1680 columns,
 * 48 more than the 1632 in the form "A" layout, which has seven amount fields.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Each field's position comes only from its place in the declaration order and from the widths
    /// before it. Adding, removing, reordering or resizing any field therefore moves every later
    /// column. As written, the widths add up to 2500: for example, the email ends at column 365 and
    /// the form count takes columns 402 to 411.
    /// </summary>
    [FixedLengthRecord]
    class I4807B1_7B_RecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// Takes columns 2 to 10 and is held as a long through the integer converter, which is
        /// given the same width of 9.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        [FieldFixedLength(2)]
        public string ZBlanks2;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(1)]
        public string ZBlanks3;

        [FieldFixedLength(1)]
        public string ZBlanks4;

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(5)]
        public string ZBlanks5;

        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(20)]
        public string WithholdingAgentBusinessType;

        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        [FieldFixedLength(30)]
        public string WithholdingAgentBusinessName;

        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        [FieldFixedLength(10)]
        public string WithholdingAgentPhone;

        /// <summary>
        /// The postal address block takes columns 125 to 218. The two blank columns of ZBlanks6
        /// then separate it from the physical address block, which runs from 221 to 314.
        /// </summary>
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

        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPhysicalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPhysicalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPhysicalZip;

        [FieldFixedLength(4)]
        public string WithholdingAgentPhysicalZipExt;

        [FieldFixedLength(1)]
        public string WithholdingAgentChangeOfAddress;

        [FieldFixedLength(50)]
        public string WithholdingAgentEmail;

        /// <summary>
        /// These three amount fields take columns 366 to 401. They pass an extra true argument to
        /// the decimal converter, which the monthly fields below leave out, so the two groups reach
        /// the converter with different settings.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Interests17Prc;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal IncomeFromSourcesWithingPr17Prc;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal SubtotalTaxWithheldEducationalContributionAccounts;

        /// <summary>
        /// Takes columns 402 to 411. It is typed decimal but is handled by the integer converter at
        /// width 10.
        /// </summary>
        [FieldFixedLength(10), FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public decimal TotalForms;

        /// <summary>
        /// January through December plus MonthTotal are thirteen 12-column fields, 156 columns in
        /// all, from 412 to 567. The record does not compute MonthTotal from the months, so
        /// whatever is assigned is what gets written.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal January;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal February;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal March;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal April;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal May;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal June;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal July;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal August;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal September;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal October;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal November;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal December;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal MonthTotal;

        /// <summary>
        /// Two one-column numeric fields at columns 568 and 569. A single column can hold only one
        /// digit.
        /// </summary>
        [FieldFixedLength(1), FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistPaidForPreparation;

        [FieldFixedLength(1), FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistSelfEmployed;

        [FieldFixedLength(7)]
        public string RegistrationNo;

        [FieldFixedLength(30)]
        public string PreparerCompanyName;

        [FieldFixedLength(20)]
        public string PreparerFirstName;

        [FieldFixedLength(1)]
        public string PreparerMiddleName;

        [FieldFixedLength(30)]
        public string PreparerLastName;

        [FieldFixedLength(20)]
        public string PreparerMotherMaidenLastName;

        [FieldFixedLength(35)]
        public string PreparerStreet1;

        [FieldFixedLength(35)]
        public string PreparerStreet2;

        [FieldFixedLength(14)]
        public string PreparerTown;

        [FieldFixedLength(2)]
        public string PreparerState;

        /// <summary>
        /// The preparer ZIP (764 to 768) and its extension (769 to 772) are longs, while the
        /// withholding agent's ZIP fields are kept as strings.
        /// </summary>
        [FieldFixedLength(5), FieldConverter(typeof(IntegerFixedLengthConverter), 5)]
        public long PreparerZipCode;

        [FieldFixedLength(4), FieldConverter(typeof(IntegerFixedLengthConverter), 4)]
        public long PreparerZipCodeExtension;

        /// <summary>
        /// Blank columns 773 to 2452. If any field above changes width, this width must change by
        /// the opposite amount to keep the line at 2500 and leave the last four fields in their
        /// columns.
        /// </summary>
        [FieldFixedLength(1680)]
        public string ZBlanks7;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// Columns 2493 to 2498, a decimal read and written through the integer converter at width
        /// 6.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;

        /// <summary>
        /// When a record is built for writing, these initializers put "B" and "1" in columns 2499
        /// and 2500. When a line is read, FileHelpers replaces both values with the text found in
        /// the file.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "B";

        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
